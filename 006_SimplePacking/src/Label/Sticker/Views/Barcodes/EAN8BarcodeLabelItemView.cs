/*
 * EAN-8 view that sets the displayed item name and the seven-digit sample "9031101"; everything
 * else comes from BarcodeLabelItemView.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class EAN8BarcodeLabelItemView : BarcodeLabelItemView
    {

        public override string ItemType => "Штрих-код EAN-8";

        public EAN8BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
        }

        #region Переопределяемый код

        protected override string GetDefaultText()
        {
            return "9031101";
        }

        #endregion

    }

}
