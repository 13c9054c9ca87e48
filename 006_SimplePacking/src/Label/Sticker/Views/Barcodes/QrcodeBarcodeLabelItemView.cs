/*
 * QR Code view with its item name, a readable sample text and a SecurityLevel setting linked by
 * name to the item's BarcodeAdvanced in the constructor.
 */
using System.ComponentModel;
using SimplePacking.Common.Label;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class QrcodeBarcodeLabelItemView : BarcodeLabelItemView
    {

        public QrcodeBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
            // The name strings must match SecurityLevel both here and in BarcodeAdvanced; the
            // setter raises its change under that same name.
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, "SecurityLevel", this, "SecurityLevel").RefreshTarget();
        }

        #region Переопределяемый код

        protected override string GetDefaultText()
        {
            return "This is a QR Code";
        }

        public override string ItemType => "Штрих-код QR Code";

        #endregion

        private int? m_securityLevel;

        [Browsable(false)]
        public int? SecurityLevel
        {
            get => m_securityLevel;
            set
            {
                // A change raises only the property change and does not redraw.
                if (m_securityLevel == value)
                    return;
                
                m_securityLevel = value;
                OnPropertyChanged("SecurityLevel");
            }
        }

    }

}
