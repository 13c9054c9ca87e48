/*
 * EAN-13 view setting the item name and a twelve-digit sample from GetDefaultText; rendering and
 * other settings come from BarcodeLabelItemView.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class EAN13BarcodeLabelItemView : BarcodeLabelItemView
    {

        public EAN13BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код EAN 13";

        protected override string GetDefaultText()
        {
            return "750105453010";
        }

        #endregion

    }

}
