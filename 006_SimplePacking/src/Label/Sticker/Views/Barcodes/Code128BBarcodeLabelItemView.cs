/*
 * Code 128 B view giving the item name and a sample that mixes upper case, lower case, dashes and
 * digits; it is the same sample as the plain Code128 view's.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {

    public class Code128BBarcodeLabelItemView : BarcodeLabelItemView {

        public Code128BBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem) {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код Code 128 B";

        protected override string GetDefaultText() {
            return "ABC-abc-1234";
        }

        #endregion

    }

}
