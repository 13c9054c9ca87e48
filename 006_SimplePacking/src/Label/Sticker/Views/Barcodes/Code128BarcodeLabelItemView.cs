/*
 * Plain Code 128 view: it sets the displayed item name and the same mixed-case sample
 * "ABC-abc-1234" as the Code 128 B view, and takes everything else from BarcodeLabelItemView.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {
    public class Code128BarcodeLabelItemView : BarcodeLabelItemView {

        public Code128BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project,  labelItem) {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код Code 128";

        protected override string GetDefaultText() {
            return "ABC-abc-1234";
        }

        #endregion

    }

}
