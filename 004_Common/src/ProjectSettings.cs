/*
 * Observable project settings: three stage flags, three repeat counts, default label width and
 * height, optional box and pallet label sizes, and the printer resolution. Every setter goes
 * through SetField, which raises PropertyChanged with the property name only when the value
 * actually changes. Bindings therefore get one notification per real edit. Defaults are 58 by 60
 * with 203 dpi and one repeat per stage.
 */
using System.ComponentModel;

namespace Common
{
    /// <summary>
    /// Settings of a project: which stages are used, how many labels each prints, label sizes in millimetres
    /// (box and pallet labels may have their own) and the printer resolution the labels were laid out for.
    /// </summary>
    public class ProjectSettings : INotifyPropertyChanged
    {
        private bool m_operatorEnabled;
        private bool m_boxEnabled;
        private bool m_containerEnabled;
        /// <summary>
        /// Repeat counts start at 1, so a stage prints one label unless this is changed.
        /// </summary>
        private int m_portionRepeats = 1;
        private int m_boxRepeats = 1;
        private int m_containerRepeats = 1;
        private int m_width = 58;
        private int m_height = 60;
        /// <summary>
        /// Null means no box-specific size is stored; the nullable type keeps "not set" apart from
        /// a real 0.
        /// </summary>
        private int? m_boxLabelWidth;
        private int? m_boxLabelHeight;
        private int? m_palletLabelWidth;
        private int? m_palletLabelHeight;
        /// <summary>
        /// At 203 dots per inch, the default 58 mm width spans about 463 dots (58 / 25.4 × 203).
        /// </summary>
        private int m_dpi = 203;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool OperatorEnabled
        {
            get { return m_operatorEnabled; }
            set { SetField(ref m_operatorEnabled, value, "OperatorEnabled"); }
        }

        public bool BoxEnabled
        {
            get { return m_boxEnabled; }
            set { SetField(ref m_boxEnabled, value, "BoxEnabled"); }
        }

        public bool ContainerEnabled
        {
            get { return m_containerEnabled; }
            set { SetField(ref m_containerEnabled, value, "ContainerEnabled"); }
        }

        public int PortionRepeats
        {
            get { return m_portionRepeats; }
            set { SetField(ref m_portionRepeats, value, "PortionRepeats"); }
        }

        public int BoxRepeats
        {
            get { return m_boxRepeats; }
            set { SetField(ref m_boxRepeats, value, "BoxRepeats"); }
        }

        public int ContainerRepeats
        {
            get { return m_containerRepeats; }
            set { SetField(ref m_containerRepeats, value, "ContainerRepeats"); }
        }

        public int Width
        {
            get { return m_width; }
            set { SetField(ref m_width, value, "Width"); }
        }

        public int Height
        {
            get { return m_height; }
            set { SetField(ref m_height, value, "Height"); }
        }

        public int? BoxLabelWidth
        {
            get { return m_boxLabelWidth; }
            set { SetField(ref m_boxLabelWidth, value, "BoxLabelWidth"); }
        }

        public int? BoxLabelHeight
        {
            get { return m_boxLabelHeight; }
            set { SetField(ref m_boxLabelHeight, value, "BoxLabelHeight"); }
        }

        public int? PalletLabelWidth
        {
            get { return m_palletLabelWidth; }
            set { SetField(ref m_palletLabelWidth, value, "PalletLabelWidth"); }
        }

        public int? PalletLabelHeight
        {
            get { return m_palletLabelHeight; }
            set { SetField(ref m_palletLabelHeight, value, "PalletLabelHeight"); }
        }

        public int Dpi
        {
            get { return m_dpi; }
            set { SetField(ref m_dpi, value, "Dpi"); }
        }

        private void SetField<T>(ref T field, T value, string name)
        {
            // Uses the static object.Equals, so nullable sizes compare by value and null equals
            // null. Setting the same number, or null twice, raises nothing.
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            // Raised after the field is stored, so handlers that read the property see the new
            // value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
