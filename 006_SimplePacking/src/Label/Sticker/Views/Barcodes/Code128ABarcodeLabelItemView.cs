using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {

    public class Code128ABarcodeLabelItemView : BarcodeLabelItemView {

        public Code128ABarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem) {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код Code 128 A";

        /// <summary>
        /// Sample for Code 128 A: upper case, dashes and digits, since this set has no lower case letters.
        /// </summary>
        protected override string GetDefaultText() {
            return "ABC-1234";
        }

        #endregion

    }

}
