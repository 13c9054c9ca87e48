using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {

    public class Code128CBarcodeLabelItemView : BarcodeLabelItemView {

        public Code128CBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem) {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код Code 128 C";

        /// <summary>
        /// Digits-only sample text with an even length, as Code 128 C encodes digit pairs.
        /// </summary>
        protected override string GetDefaultText() {
            return "12345678";
        }

        #endregion

    }

}
