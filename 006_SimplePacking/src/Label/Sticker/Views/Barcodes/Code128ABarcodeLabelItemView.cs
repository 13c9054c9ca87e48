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
        /// All four Code 128 views use this same sample: upper case, lower case, dashes and digits.
        /// </summary>
        protected override string GetDefaultText() {
            return "ABC-abc-1234";
        }

        #endregion

    }

}
