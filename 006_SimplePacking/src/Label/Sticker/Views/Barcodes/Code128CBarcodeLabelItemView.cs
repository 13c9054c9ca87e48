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
        /// Same sample text as the Code 128, A and B views.
        /// </summary>
        protected override string GetDefaultText() {
            return "ABC-abc-1234";
        }

        #endregion

    }

}
