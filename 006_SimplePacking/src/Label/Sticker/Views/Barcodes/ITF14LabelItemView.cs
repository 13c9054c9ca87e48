/*
 * ITF-14 view that overrides the item name and supplies a fourteen-digit sample; every enum value
 * that BarcodesTypes routes here displays both.
 */
using SimplePacking.Common.Label;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class ITF14LabelItemView : BarcodeLabelItemView
    {

        public ITF14LabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
        }

        #region Переопределяемый код

        public override string ItemType => "Штрих-код ITF-14";

        protected override string GetDefaultText()
        {
            return "98765432109213";
        }

        #endregion

    }

}
