/*
 * PDF417 view with its item name, a readable sample text and four extra settings: aspect height
 * and width ratios, security level and truncation. The constructor links each setting to the
 * same-named property of the item's BarcodeAdvanced and refreshes it. Each setter raises a
 * property change under that same name, and only when the value differs. None of these setters
 * call UpdateBarcodeImage.
 */
using System.ComponentModel;
using SimplePacking.Common;
using SimplePacking.Common.Label;


namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class PDF417BarcodeLabelItemView : BarcodeLabelItemView
    {

        public PDF417BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
            // Reads BarcodeAdvanced through the labelItem parameter; the four name strings must
            // match both the BarcodeAdvanced properties and this class's properties.
            TwoWayPropertyBinding.Bind(labelItem.BarcodeAdvanced, "AspectHeightRatio", this, "AspectHeightRatio").RefreshTarget();
            TwoWayPropertyBinding.Bind(labelItem.BarcodeAdvanced, "AspectWidthRatio", this, "AspectWidthRatio").RefreshTarget();
            TwoWayPropertyBinding.Bind(labelItem.BarcodeAdvanced, "SecurityLevel", this, "SecurityLevel").RefreshTarget();
            TwoWayPropertyBinding.Bind(labelItem.BarcodeAdvanced, "Truncate", this, "Truncate").RefreshTarget();
        }

        #region Переопределяемый код

        protected override string GetDefaultText()
        {
            return "This is a PDF417";
        }

        public override string ItemType => "Штрих-код PDF417";

        #endregion

        /// <summary>
        /// AspectHeightRatio is the only one of the four without [Browsable(false)], so property
        /// browsers list it and hide the other three.
        /// </summary>
        private int? m_aspectHeightRatio;

        /// <summary>
        /// Gets and sets the aspect height ratio for the bar code.
        /// </summary>
        [Description("Gets and sets the aspect height ratio for the bar code.")]
        public int? AspectHeightRatio
        {
            get => m_aspectHeightRatio;
            set
            {
                // Equal values, null included, return early, so assigning one value repeatedly
                // raises a single notification.
                if (m_aspectHeightRatio == value)
                    return;

                m_aspectHeightRatio = value;
                OnPropertyChanged("AspectHeightRatio");
            }
        }

        private int? m_aspectWidthRatio;

        /// <summary>
        /// Gets and sets the aspect width ratio for the bar code.
        /// </summary>
        [Browsable(false)]
        [Description("Gets and sets the aspect width ratio for the bar code.")]
        public int? AspectWidthRatio
        {
            get => m_aspectWidthRatio;
            set
            {
                if (m_aspectWidthRatio == value)
                    return;

                m_aspectWidthRatio = value;
                OnPropertyChanged("AspectWidthRatio");
            }
        }

        /// <summary>
        /// Held as int?, so null and 0 are different values and switching between them raises a
        /// change.
        /// </summary>
        private int? m_securityLevel;

        [Browsable(false)]
        public int? SecurityLevel
        {
            get => m_securityLevel;
            set
            {
                if (m_securityLevel == value)
                    return;

                m_securityLevel = value;
                OnPropertyChanged("SecurityLevel");
            }
        }

        /// <summary>
        /// Truncation flag; null, false and true are three distinct states for the equality check.
        /// </summary>
        private bool? m_truncate;

        /// <summary>
        /// Gets and sets the state of truncation.
        /// </summary>
        [Browsable(false)]
        [Description("Gets and sets the state of truncation.")]
        public bool? Truncate
        {
            get => m_truncate;
            set
            {
                if (m_truncate == value)
                    return;

                m_truncate = value;
                OnPropertyChanged("Truncate");
            }
        }

    }

}
