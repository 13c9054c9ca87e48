/*
 * EAN 128 view with its item name, a numeric sample text and a CharacterExclusion setting linked
 * to BarcodeAdvanced; BarcodesTypes uses it for all six EAN 128 enum values.
 */
using System.ComponentModel;
using SimplePacking.Common.Label;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class EAN128BarcodeLabelItemView : BarcodeLabelItemView
    {
        private bool? m_characterExclusion;

        public EAN128BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
            // Links BarcodeAdvanced's CharacterExclusion to this view's property by name strings,
            // then calls RefreshTarget; renaming either property needs these strings changed too.
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, "CharacterExclusion", this, "CharacterExclusion").RefreshTarget();
        }

        #region Переопределяемый код

        protected override string GetDefaultText()
        {
            return "010000000000000011120182";
        }

        public override string ItemType => "Штрих-код EAN 128";

        #endregion

        [Browsable(false)]
        public bool? CharacterExclusion
        {
            get => m_characterExclusion;
            set
            {
                if (m_characterExclusion == value)
                    return;

                m_characterExclusion = value;
                OnPropertyChanged("CharacterExclusion");
            }
        }
    }
}
