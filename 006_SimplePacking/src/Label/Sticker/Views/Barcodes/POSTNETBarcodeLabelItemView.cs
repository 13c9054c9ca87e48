/*
 * Postnet view that overrides only the item name; sample text and rendering come unchanged from
 * BarcodeLabelItemView.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class POSTNETBarcodeLabelItemView : BarcodeLabelItemView
    {

        public POSTNETBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код Postnet";

        #endregion

    }

}
