/*
 * View that BarcodesTypes uses for the Rss14, Rss14S and Rss14So types, exposing five extra
 * settings for 2D text, 2D height, separators and character exclusion. The constructor links each
 * setting to the same-named BarcodeAdvanced property of the item and refreshes it. Each setter
 * returns early when the value is unchanged, otherwise stores it and raises a property change
 * under that name, without redrawing. The sample text comes from the base class.
 */
using System.ComponentModel;
using SimplePacking.Common.Label;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{
    public class RSS14BarcodeLabelItemView : BarcodeLabelItemView
    {

        /// <summary>
        /// Each Bind call passes the property name as a string twice, once for BarcodeAdvanced and
        /// once for this view, so both sides must keep that name.
        /// </summary>
        public RSS14BarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem)
        {
            // дополнительные параметры
            // Bar Text 2D Enable

            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, "BarText2DEnable", this, "BarText2DEnable").RefreshTarget();
            // Height2D
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, "Height2D", this, "Height2D").RefreshTarget();
            // SeparatorCharacter
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, "SeparatorCharacter", this, "SeparatorCharacter").RefreshTarget();
            // SeparatorRowHeight
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, "SeparatorRowHeight", this, "SeparatorRowHeight").RefreshTarget();
            // CharacterExclusion
            TwoWayPropertyBinding.Bind(BarcodeLabelItem.BarcodeAdvanced, "CharacterExclusion", this, "CharacterExclusion").RefreshTarget();
        }

        /// <summary>
        /// BarText2DEnable is the only one of the five without [Browsable(false)], so it is the one
        /// property browsers list.
        /// </summary>
        private bool? m_barText2DEnable;

        /// <summary>
        /// Gets and sets the state of the human-readable field for 2D bar codes.
        /// </summary>
        [Description("Gets and sets the state of the human-readable field for 2D bar codes.")]
        public bool? BarText2DEnable
        {
            get => m_barText2DEnable;
            set
            {
                if (m_barText2DEnable == value)
                    return;

                m_barText2DEnable = value;
                OnPropertyChanged("BarText2DEnable");
            }
        }

        public override string ItemType => "Штрих-код RSS-14 Expanded (GS1 DataBar Expanded)";

        private bool? m_characterExclusion;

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

        /// <summary>
        /// Height2D and the two separator values are nullable ints, so null and 0 count as
        /// different values in the early-return check.
        /// </summary>
        private int? m_height2D;

        [Browsable(false)]
        public int? Height2D
        {
            get => m_height2D;
            set
            {
                if (m_height2D == value)
                    return;

                m_height2D = value;
                OnPropertyChanged("Height2D");
            }
        }

        private int? m_separatorCharacter;

        [Browsable(false)]
        public int? SeparatorCharacter
        {
            get => m_separatorCharacter;
            set
            {
                if (m_separatorCharacter == value)
                    return;

                m_separatorCharacter = value;
                OnPropertyChanged("SeparatorCharacter");
            }
        }

        /// <summary>
        /// The expanded stacked view range-checks its own SeparatorRowHeight against
        /// WidthEnlargement and redraws; this setter does neither.
        /// </summary>
        private int? m_separatorRowHeight;

        [Browsable(false)]
        public int? SeparatorRowHeight
        {
            get => m_separatorRowHeight;
            set
            {
                if (m_separatorRowHeight == value)
                    return;
                
                m_separatorRowHeight = value;
                OnPropertyChanged("SeparatorRowHeight");
            }
        }

    }

}
