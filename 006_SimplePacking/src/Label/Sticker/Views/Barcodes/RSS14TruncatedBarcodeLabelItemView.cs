using System.ComponentModel;
using Common;
using Common.Label;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    /// <summary>
    /// Штрих-код в стандарте GS1 DataBar Truncated.
    /// </summary>
    public class RSS14TruncatedBarcodeLabelItemView : BarcodeLabelItemView
    {
        /// <summary>
        /// Local copies of the advanced settings. The constructor binds each one to the property of
        /// the same name on BarcodeLabelItem.BarcodeAdvanced.
        /// </summary>
        private bool? m_barText2DEnable;
        private int? m_height2D;
        private int? m_separatorCharacter;
        private int? m_separatorRowHeight;
        private bool? m_characterExclusion;

        public RSS14TruncatedBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
            // Each binding uses one name for both ends, so these properties must keep the same
            // names as their BarcodeAdvanced counterparts. Renaming only one side breaks the
            // binding. This view is passed as the target of every binding.
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(BarText2DEnable), this, nameof(BarText2DEnable)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(Height2D), this, nameof(Height2D)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(SeparatorCharacter), this, nameof(SeparatorCharacter)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(SeparatorRowHeight), this, nameof(SeparatorRowHeight)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(CharacterExclusion), this, nameof(CharacterExclusion)).RefreshTarget();
        }

        /// <summary>
        /// Gets the specific type of element for the view.
        /// </summary>
        public override string ItemType => "Штрих-код RSS-14 Expanded (GS1 DataBar Expanded)";

        /// <summary>
        /// Gets and sets the state of the human-readable field for 2D bar codes.
        /// Применяется не для всех символик.
        /// </summary>
        [Description("Gets and sets the state of the human-readable field for 2D bar codes.")]
        public bool? BarText2DEnable
        {
            get => m_barText2DEnable;
            set
            {
                // Returning on an equal value means setting a value the property already holds
                // raises no event, so the two-way binding gets no notice for it. Nullable equality
                // counts null against null as equal, and null against any number as unequal.
                if (m_barText2DEnable == value)
                    return;
                m_barText2DEnable = value;
                OnPropertyChanged(nameof(BarText2DEnable));
            }
        }

        /// <summary>
        /// Gets and sets the height of a row of PDF417 or MicroPDF417 codes in pixels.
        /// Применяется не для всех символик.
        /// </summary>
        [Browsable(false)]
        public int? Height2D
        {
            get => m_height2D;
            set
            {
                // Same equality guard as BarText2DEnable. It keeps repeated assignments of the
                // current value silent.
                if (m_height2D == value)
                    return;
                m_height2D = value;
                OnPropertyChanged(nameof(Height2D));
            }
        }

        /// <summary>
        /// Gets and sets the character of a separator (delimiter) between the major zones of the generated 2D symbol..
        /// Применяется не для всех символик.
        /// </summary>
        [Browsable(false)]
        public int? SeparatorCharacter
        {
            get => m_separatorCharacter;
            set
            {
                if (m_separatorCharacter == value)
                    return;
                m_separatorCharacter = value;
                OnPropertyChanged(nameof(SeparatorCharacter));
            }
        }

        /// <summary>
        /// Gets and sets the height of a row of barcode separator small rectangles in pixels.
        /// </summary>
        [Browsable(false)]
        public int? SeparatorRowHeight
        {
            get => m_separatorRowHeight;
            set
            {
                if (m_separatorRowHeight == value)
                    return;
                m_separatorRowHeight = value;
                OnPropertyChanged(nameof(SeparatorRowHeight));
            }
        }

        /// <summary>
        /// Gets and sets the character exclusion mode for GS1 barcodes.
        /// </summary>
        [Browsable(false)]
        public bool? CharacterExclusion
        {
            get => m_characterExclusion;
            set
            {
                if (m_characterExclusion == value)
                    return;
                m_characterExclusion = value;
                OnPropertyChanged(nameof(CharacterExclusion));
            }
        }
    }

    /// <summary>
    /// Штрих-код в стандарте GS1 DataBar Expanded.
    /// </summary>
    public class RSSExpandedBarcodeLabelItemView : BarcodeLabelItemView
    {
        /// <summary>
        /// Binds none of the advanced settings that the truncated and limited views bind, so
        /// BarcodeAdvanced changes get no view properties here.
        /// </summary>
        public RSSExpandedBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
        }

        /// <inheritdoc cref="BarcodeLabelItemView.GetDefaultText"/>
        protected override string GetDefaultText() => "0112345678901234";

        /// <summary>
        /// Gets the specific type of element for the view.
        /// </summary>
        public override string ItemType => "Штрих-код RSS-14 Expanded (GS1 DataBar Expanded)";
    }

    /// <summary>
    /// Штрих-код в стандарте GS1 DataBar Limited.
    /// </summary>
    public class RSSLimitedBarcodeLabelItemView : BarcodeLabelItemView
    {
        /// <summary>
        /// Same set of advanced settings as the truncated view, held as a separate copy in this
        /// class.
        /// </summary>
        private bool? m_barText2DEnable;
        private int? m_height2D;
        private int? m_separatorCharacter;
        private int? m_separatorRowHeight;
        private bool? m_characterExclusion;

        public RSSLimitedBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
            // Same bindings as the truncated view. The property names must keep matching
            // BarcodeAdvanced.
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(BarText2DEnable), this, nameof(BarText2DEnable)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(Height2D), this, nameof(Height2D)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(SeparatorCharacter), this, nameof(SeparatorCharacter)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(SeparatorRowHeight), this, nameof(SeparatorRowHeight)).RefreshTarget();
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, nameof(CharacterExclusion), this, nameof(CharacterExclusion)).RefreshTarget();
        }

        /// <summary>
        /// Gets and sets the state of the human-readable field for 2D bar codes.
        /// Применяется не для всех символик.
        /// </summary>
        [Description("Gets and sets the state of the human-readable field for 2D bar codes.")]
        public bool? BarText2DEnable
        {
            get => m_barText2DEnable;
            set
            {
                // Same equality guard as in the truncated view. It stops a repeated assignment
                // from raising a change notice.
                if (m_barText2DEnable == value)
                    return;
                m_barText2DEnable = value;
                OnPropertyChanged(nameof(BarText2DEnable));
            }
        }

        /// <summary>
        /// Gets the specific type of element for the view.
        /// </summary>
        public override string ItemType => "Штрих-код RSS-14 Expanded (GS1 DataBar Expanded)";

        /// <summary>
        /// Gets and sets the height of a row of PDF417 or MicroPDF417 codes in pixels.
        /// Применяется не для всех символик.
        /// </summary>
        [Browsable(false)]
        public int? Height2D
        {
            get => m_height2D;
            set
            {
                if (m_height2D == value)
                    return;
                m_height2D = value;
                OnPropertyChanged(nameof(Height2D));
            }
        }

        /// <summary>
        /// Gets and sets the character of a separator (delimiter) between the major zones of the generated 2D symbol..
        /// Применяется не для всех символик.
        /// </summary>
        [Browsable(false)]
        public int? SeparatorCharacter
        {
            get => m_separatorCharacter;
            set
            {
                if (m_separatorCharacter == value)
                    return;
                m_separatorCharacter = value;
                OnPropertyChanged(nameof(SeparatorCharacter));
            }
        }

        /// <summary>
        /// Gets and sets the height of a row of barcode separator small rectangles in pixels.
        /// </summary>
        [Browsable(false)]
        public int? SeparatorRowHeight
        {
            get => m_separatorRowHeight;
            set
            {
                if (m_separatorRowHeight == value)
                    return;
                m_separatorRowHeight = value;
                OnPropertyChanged(nameof(SeparatorRowHeight));
            }
        }

        /// <summary>
        /// Gets and sets the character exclusion mode for GS1 barcodes.
        /// </summary>
        [Browsable(false)]
        public bool? CharacterExclusion
        {
            get => m_characterExclusion;
            set
            {
                if (m_characterExclusion == value)
                    return;
                m_characterExclusion = value;
                OnPropertyChanged(nameof(CharacterExclusion));
            }
        }
    }

    /// <summary>
    /// UPC-A view. It overrides only the sample text and the type name.
    /// </summary>
    public class UpcaBarcodeLabelItemView : BarcodeLabelItemView
    {
        public UpcaBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
        }

        /// <summary>
        /// Gets the specific type of element for the view.
        /// </summary>
        public override string ItemType => "Штрих-код UPC-A";

        /// <inheritdoc cref="BarcodeLabelItemView.GetDefaultText"/>
        protected override string GetDefaultText()
        {
            // Eleven digits is the UPC-A data length without its check digit.
            return "72527273070";
        }
    }

    /// <summary>
    /// UPC-E view. It overrides only the sample text and the type name.
    /// </summary>
    public class UpceBarcodeLabelItemView : BarcodeLabelItemView
    {
        public UpceBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
        }

        /// <inheritdoc cref="BarcodeLabelItemView.GetDefaultText"/>
        protected override string GetDefaultText()
        {
            // Six digits is the UPC-E compressed data length.
            return "123456";
        }

        /// <summary>
        /// Gets the specific type of element for the view.
        /// </summary>
        public override string ItemType => "Штрих-код UPC-E";

    }
}
