/*
 * Code 11 view that only sets the displayed item name; sample text and rendering come unchanged
 * from BarcodeLabelItemView.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;


namespace SimplePacking.Label.Sticker.Views.Barcodes {

    public class Code11BarcodeLabelItemView : BarcodeLabelItemView {

        public Code11BarcodeLabelItemView(Project project, BarcodeLabelItem barcodeLabelItem) : base(project, barcodeLabelItem) {
        }

        public override string ItemType => "Штрих-код Code 11";
    }

}
