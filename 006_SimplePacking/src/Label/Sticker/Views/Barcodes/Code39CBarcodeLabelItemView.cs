/*
 * View that overrides only the item name, reusing the "Штрих-код Code 39" text of the Code 39
 * view, and keeps the base class sample text.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {

    public class Code39CBarcodeLabelItemView : BarcodeLabelItemView {

        public Code39CBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem) : base(project, labelItem) {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код Code 39";

        #endregion

    }

}
