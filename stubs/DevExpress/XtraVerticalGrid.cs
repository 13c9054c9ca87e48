// Stand-in for DevExpress over Windows Forms: DevExpress.XtraVerticalGrid (the property grid on System.Windows.Forms.PropertyGrid).
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraVerticalGrid
{
    public enum PropertySort { NoSort, Alphabetical, Categorized, CategorizedAlphabetical }

    public partial class PGridOptionsBehavior
    {
        private readonly PropertyGridControl m_owner;

        internal PGridOptionsBehavior(PropertyGridControl owner)
        {
            m_owner = owner;
        }

        /// <summary>The order of the rows (the PropertyGrid's PropertySort).</summary>
        public PropertySort PropertySort
        {
            get { return (PropertySort)(int)m_owner.PropertySort; }
            set { m_owner.PropertySort = (System.Windows.Forms.PropertySort)(int)value; }
        }
    }

    public partial class PGridOptionsView
    {
        /// <summary>
        /// These are stored only; unlike DevExpress, the grid's look ignores them.
        /// </summary>
        public DefaultBoolean AllowReadOnlyRowAppearance { get; set; }
        public int FixedLineWidth { get; set; }
        public int MinRowAutoHeight { get; set; }
    }

    /// <summary>A property sheet (System.Windows.Forms.PropertyGrid): SelectedObject(s) and Refresh are the PropertyGrid's own.</summary>
    public partial class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        public PropertyGridControl()
        {
            OptionsBehavior = new PGridOptionsBehavior(this);
        }

        public PGridOptionsBehavior OptionsBehavior { get; }

        public PGridOptionsView OptionsView { get; } = new PGridOptionsView();

        public int BandsInterval { get; set; }

        public object MenuManager { get; set; }

        /// <summary>
        /// Empty here, so nothing is deferred until EndInit, unlike DevExpress.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
