/*
 * Code 93 view with its item name and the sample "ABC-1234-/+", which adds slash and plus
 * characters to the Code 39 style sample.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {

    public class Code93BarcodeLabelItemView : BarcodeLabelItemView {

        public Code93BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem) {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код Code 93";

        protected override string GetDefaultText() {
            return "ABC-1234-/+";
        }

        #endregion

    }

}
