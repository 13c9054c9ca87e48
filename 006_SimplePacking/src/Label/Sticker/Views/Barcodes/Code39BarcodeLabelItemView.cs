/*
 * Code 39 view with its item name and a sample of only upper-case letters, a dash and digits;
 * BarcodesTypes creates it for the Code39 enum value.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {

    public class Code39BarcodeLabelItemView : BarcodeLabelItemView {

        public Code39BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem) {
        }

        #region Переопределяемый код

        protected override string GetDefaultText() {
            return "ABC-1234";
        }

        public override string ItemType => "Штрих-код Code 39";

        #endregion

    }

}
