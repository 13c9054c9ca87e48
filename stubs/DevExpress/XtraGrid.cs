// Stand-in for DevExpress over Windows Forms: DevExpress.XtraGrid (a grid on System.Windows.Forms.DataGridView; row handles are its row indexes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class ControlNavigator
    {
        public Padding Margin { get; set; }
    }

    public partial class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views)
                Add(view);
        }
    }

    /// <summary>
    /// A grid (System.Windows.Forms.DataGridView) showing DataSource through its MainView's columns and options.
    /// When a master row is expanded, a detail grid below shows the current master row's list.
    /// </summary>
    public partial class GridControl : DataGridView, ISupportInitialize
    {
        private BaseView m_mainView;
        private ToolTipController m_toolTipController;
        private DataGridView m_detailGrid;

        public GridControl()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            BackgroundColor = SystemColors.Window;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            ViewCollection = new ViewRepositoryCollection();
            RepositoryItems = new RepositoryItemCollection();
            EmbeddedNavigator = new ControlNavigator();
            DataBindingComplete += (s, e) => (m_mainView as GridView)?.Apply();
        }

        public ViewRepositoryCollection ViewCollection { get; }

        public RepositoryItemCollection RepositoryItems { get; }

        public ControlNavigator EmbeddedNavigator { get; }

        public object MenuManager { get; set; }

        public BaseView MainView
        {
            get { return m_mainView; }
            set
            {
                m_mainView = value;
                if (value != null && value.GridControl != this)
                    value.GridControl = this;
                (value as GridView)?.Apply();
            }
        }

        public ToolTipController ToolTipController
        {
            get { return m_toolTipController; }
            set
            {
                m_toolTipController?.Detach(this);
                m_toolTipController = value;
                m_toolTipController?.Attach(this);
            }
        }

        /// <summary>Mono's DataGridView clears its selection while it is disposed: no selection change for the views.</summary>
        internal bool IsDisposingGrid { get; private set; }

        protected override void Dispose(bool disposing)
        {
            IsDisposingGrid = true;
            base.Dispose(disposing);
        }

        /// <summary>Reads the data source again.</summary>
        public void RefreshDataSource()
        {
            if (DataSource != null && BindingContext != null)
                ((CurrencyManager)BindingContext[DataSource, DataMember]).Refresh();
            Invalidate();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            (m_mainView as GridView)?.Apply();
        }

        /// <summary>Shows the detail grid under the rows; it follows the current master row.</summary>
        internal void ShowDetail(GridView detailView)
        {
            if (m_detailGrid == null)
            {
                m_detailGrid = new DataGridView
                {
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    AllowUserToDeleteRows = false,
                    RowHeadersVisible = false,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                    BackgroundColor = SystemColors.Window,
                };
                // Each list shows its items' fields (captions from DisplayName), as a detail level without a
                // pattern view does. Mono's DataGridView does not dock its child controls: the detail grid is
                // placed along the bottom by hand.
                Controls.Add(m_detailGrid);
                PlaceDetail();
                Resize += (s, e) => PlaceDetail();
                CurrentCellChanged += (s, e) => UpdateDetail();
            }
            UpdateDetail();
        }

        private void PlaceDetail()
        {
            int height = Math.Max(80, ClientSize.Height * 2 / 5);
            m_detailGrid.SetBounds(0, ClientSize.Height - height, ClientSize.Width, height);
        }

        private void UpdateDetail()
        {
            var view = m_mainView as GridView;
            if (m_detailGrid == null || view == null)
                return;
            int handle = CurrentRow?.Index ?? -1;
            m_detailGrid.DataSource = view.IsMasterRowExpanded(handle) ? GridView.GetDetailList(view.GetRow(handle)) : null;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public partial class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;
    }

    /// <summary>A column of a grid view: the field it shows and how.</summary>
    public partial class GridColumn : Component
    {
        public string Name { get; set; }
        public string FieldName { get; set; } = string.Empty;
        public string Caption { get; set; }
        /// <summary>
        /// Visible and VisibleIndex are separate here. Only Visible decides whether ApplyColumns
        /// adds the column, and VisibleIndex only orders it. In DevExpress the two are linked: a
        /// column is hidden exactly when VisibleIndex is -1, and setting either one changes the
        /// other.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        internal DataGridViewColumn CreateDataGridViewColumn()
        {
            var column = new DataGridViewTextBoxColumn
            {
                Name = string.IsNullOrEmpty(Name) ? FieldName : Name,
                DataPropertyName = FieldName,
                HeaderText = Caption ?? FieldName,
                MinimumWidth = Math.Max(2, MinWidth),
                FillWeight = Math.Max(1, Width),
                ReadOnly = !OptionsColumn.AllowEdit,
                Tag = this,
            };
            if (!string.IsNullOrEmpty(DisplayFormat.FormatString))
                column.DefaultCellStyle.Format = DisplayFormat.FormatString;
            if (AppearanceCell.GetFont() is Font font)
                column.DefaultCellStyle.Font = font;
            return column;
        }
    }

    public partial class GridColumnCollection : Collection<GridColumn>
    {
        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
                Add(column);
        }

        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }

        internal GridColumn AddField(string fieldName)
        {
            var column = new GridColumn { FieldName = fieldName, Caption = fieldName, Visible = true, VisibleIndex = Count };
            Add(column);
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a GridControl.</summary>
    public abstract partial class BaseView : Component, ISupportInitialize
    {
        private GridControl m_gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return m_gridControl; }
            set
            {
                m_gridControl = value;
                if (value != null && !value.ViewCollection.Contains(this))
                    value.ViewCollection.Add(this);
                OnGridControlSet();
            }
        }

        protected virtual void OnGridControlSet()
        {
        }

        public void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        public void Invalidate()
        {
            m_gridControl?.Invalidate();
        }
    }

    public partial class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }

    public partial class ColumnViewOptionsLayoutColumns
    {
        public bool AddNewColumns { get; set; } = true;
        public bool RemoveOldColumns { get; set; } = true;
    }

    public partial class ColumnViewOptionsLayout
    {
        public ColumnViewOptionsLayoutColumns Columns { get; } = new ColumnViewOptionsLayoutColumns();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public partial class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    public partial class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
    }

    public partial class GridOptionsView
    {
        /// <summary>
        /// ShowGroupPanel is only stored. The stub never draws a group panel, and it never groups
        /// or filters rows, whatever OptionsCustomization.AllowGroup and AllowFilter say.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public partial class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public partial class GridOptionsCustomization
    {
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
    }

    public partial class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public partial class GridOptionsDetail
    {
        public bool ShowDetailTabs { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
    }

    /// <summary>Where a point of the grid falls: the row handle and the column.</summary>
    public partial class GridHitInfo
    {
        public int RowHandle { get; internal set; } = -1;
        public GridColumn Column { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public partial class GridRowInfo
    {
        public int RowHandle { get; internal set; }
    }

    /// <summary>The rows the grid shows on screen now.</summary>
    public partial class GridViewInfo
    {
        public List<GridRowInfo> RowsInfo { get; } = new List<GridRowInfo>();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    /// <summary>
    /// The table view of a GridControl: it builds the DataGridView's columns from Columns (or from the data when
    /// there are none), applies its options and appearances, and reads and selects rows by handle.
    /// </summary>
    public partial class GridView : BaseView
    {
        private readonly HashSet<int> m_expandedMasterRows = new HashSet<int>();
        private bool m_hooked;

        public GridView()
        {
            Columns = new GridColumnCollection();
        }

        public event SelectionChangedEventHandler SelectionChanged;

        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        public GridColumnCollection Columns { get; }

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

        public ColumnViewOptionsLayout OptionsLayout { get; } = new ColumnViewOptionsLayout();

        /// <summary>
        /// FocusRectStyle, DetailHeight, LevelIndent and PreviewIndent are only stored, and nothing
        /// in the stub reads them. DevExpress uses them to lay out and draw the view.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public int DetailHeight { get; set; }

        public int LevelIndent { get; set; }

        public int PreviewIndent { get; set; }

        public int RowHeight { get; set; } = -1;

        public int ColumnPanelRowHeight { get; set; } = -1;

        private DataGridView Grid
        {
            get { return GridControl; }
        }

        private bool IsMain
        {
            get { return GridControl != null && GridControl.MainView == this; }
        }

        protected override void OnGridControlSet()
        {
            if (GridControl == null || m_hooked)
                return;
            m_hooked = true;
            GridControl grid = GridControl;
            grid.SelectionChanged += (s, e) =>
            {
                if (IsMain && !GridControl.IsDisposingGrid)
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, -1));
            };
            grid.CellPainting += Grid_CellPainting;
        }

        public override void EndInit()
        {
            Apply();
        }

        /// <summary>Applies columns, options and appearances to the DataGridView when this is its main view.</summary>
        internal void Apply()
        {
            if (!IsMain)
                return;
            DataGridView grid = Grid;
            // MultiSelectMode is not read. So CheckBoxRowSelect shows no check box column, unlike
            // DevExpress, and CellSelect still selects whole rows because the control is set to
            // FullRowSelect.
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            if (RowHeight > 0)
                grid.RowTemplate.Height = RowHeight;
            if (ColumnPanelRowHeight > 0)
            {
                grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                grid.ColumnHeadersHeight = ColumnPanelRowHeight;
            }
            if (Appearance.Row.GetFont() is Font rowFont)
                grid.DefaultCellStyle.Font = rowFont;
            if (Appearance.HeaderPanel.GetFont() is Font headerFont)
                grid.ColumnHeadersDefaultCellStyle.Font = headerFont;
            ApplyColumns();
        }

        private void ApplyColumns()
        {
            DataGridView grid = Grid;
            if (Columns.Count == 0)
            {
                grid.AutoGenerateColumns = true;
                return;
            }
            bool same = grid.Columns.Count == Columns.Count(c => c.Visible)
                && grid.Columns.Cast<DataGridViewColumn>().All(c => c.Tag is GridColumn gc && Columns.Contains(gc));
            if (same && !grid.AutoGenerateColumns)
                return;
            grid.AutoGenerateColumns = false;
            // Mono binds the rows when the first column is added and raises DataBindingComplete (which applies
            // the view again) on the way: the columns are added with the data source detached, then bound again.
            object dataSource = grid.DataSource;
            grid.DataSource = null;
            grid.Columns.Clear();
            foreach (GridColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
                grid.Columns.Add(column.CreateDataGridViewColumn());
            grid.DataSource = dataSource;
        }

        /// <summary>Makes a visible column for each field of the data source.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            if (Grid?.DataSource == null)
                return;
            // Mono implements only the overloads without list accessors
            PropertyDescriptorCollection props = string.IsNullOrEmpty(Grid.DataMember)
                ? ListBindingHelper.GetListItemProperties(Grid.DataSource, null)
                : ListBindingHelper.GetListItemProperties(Grid.DataSource, Grid.DataMember, null);
            foreach (PropertyDescriptor prop in props)
            {
                if (typeof(IList).IsAssignableFrom(prop.PropertyType) && prop.PropertyType != typeof(byte[]))
                    continue;
                Columns.AddField(prop.Name).Caption = prop.DisplayName;
            }
            Apply();
        }

        /// <summary>Reads the data again.</summary>
        public void RefreshData()
        {
            GridControl?.RefreshDataSource();
        }

        public int RowCount
        {
            get { return Grid?.Rows.Count ?? 0; }
        }

        public int SelectedRowsCount
        {
            get { return Grid?.SelectedRows.Count ?? 0; }
        }

        public bool IsDataRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < RowCount;
        }

        /// <summary>
        /// Returns the index unchanged, because the DataGridView row index serves as both handle
        /// and data source index. In DevExpress the two differ once rows are sorted, grouped or
        /// filtered.
        /// </summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            return dataSourceIndex;
        }

        /// <summary>The row's object (a DataRowView for tables), or null.</summary>
        public object GetRow(int rowHandle)
        {
            return IsDataRow(rowHandle) ? Grid.Rows[rowHandle].DataBoundItem : null;
        }

        public DataRow GetDataRow(int rowHandle)
        {
            return (GetRow(rowHandle) as DataRowView)?.Row;
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            if (row == null)
                return null;
            PropertyDescriptor prop = TypeDescriptor.GetProperties(row)[fieldName];
            return prop?.GetValue(row);
        }

        public int[] GetSelectedRows()
        {
            if (Grid == null)
                return new int[0];
            return Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            if (IsDataRow(rowHandle))
                Grid.Rows[rowHandle].Selected = true;
        }

        public void UnselectRow(int rowHandle)
        {
            if (IsDataRow(rowHandle))
                Grid.Rows[rowHandle].Selected = false;
        }

        public bool IsRowSelected(int rowHandle)
        {
            return IsDataRow(rowHandle) && Grid.Rows[rowHandle].Selected;
        }

        /// <summary>Removes the row from the data source.</summary>
        public void DeleteRow(int rowHandle)
        {
            if (!IsDataRow(rowHandle))
                return;
            // A multi-select view keeps the rows the user selected; DataGridView would select the row that becomes current.
            int[] selected = GetSelectedRows().Where(i => i != rowHandle).Select(i => i > rowHandle ? i - 1 : i).ToArray();
            ((CurrencyManager)Grid.BindingContext[Grid.DataSource, Grid.DataMember]).RemoveAt(rowHandle);
            if (!OptionsSelection.MultiSelect)
                return;
            Grid.ClearSelection();
            foreach (int i in selected)
                SelectRow(i);
        }

        public GridViewInfo GetViewInfo()
        {
            var info = new GridViewInfo();
            if (Grid == null || Grid.Rows.Count == 0)
                return info;
            int first = Math.Max(0, Grid.FirstDisplayedScrollingRowIndex);
            int count = Grid.DisplayedRowCount(true);
            for (int i = first; i < Math.Min(Grid.Rows.Count, first + count); i++)
                info.RowsInfo.Add(new GridRowInfo { RowHandle = i });
            return info;
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo();
            if (Grid == null)
                return info;
            DataGridView.HitTestInfo hit = Grid.HitTest(point.X, point.Y);
            if (hit.RowIndex >= 0)
                info.RowHandle = hit.RowIndex;
            if (hit.ColumnIndex >= 0)
                info.Column = Grid.Columns[hit.ColumnIndex].Tag as GridColumn;
            return info;
        }

        /// <summary>Shows the row's detail list (its first list property) under the grid while it is the current row.</summary>
        public void ExpandMasterRow(int rowHandle)
        {
            // DevExpress opens the detail view inside the expanded master row. Here a single
            // separate grid along the bottom shows the list, and the pattern view looked up below
            // is passed to ShowDetail, which does not use it.
            if (!IsDataRow(rowHandle) || GetDetailList(GetRow(rowHandle)) == null)
                return;
            m_expandedMasterRows.Add(rowHandle);
            GridView detailView = GridControl.ViewCollection.OfType<GridView>().FirstOrDefault(v => v != this);
            GridControl.ShowDetail(detailView);
        }

        internal bool IsMasterRowExpanded(int rowHandle)
        {
            return m_expandedMasterRows.Contains(rowHandle);
        }

        internal static IList GetDetailList(object row)
        {
            if (row == null)
                return null;
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(row))
            {
                if (typeof(IList).IsAssignableFrom(prop.PropertyType) && prop.PropertyType != typeof(byte[]))
                    return prop.GetValue(row) as IList;
            }
            return null;
        }

        /// <summary>Draws the context image of the editor that CustomRowCellEdit picks for a cell before its text.</summary>
        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (!IsMain || CustomRowCellEdit == null || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            var column = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            // Here the event is raised for every painted cell, and RepositoryItem starts as null.
            // Only a RepositoryItemTextEdit's context image is used from it. In DevExpress the
            // argument starts with the column's editor, and the editor assigned there is used to
            // display and edit the cell.
            var args = new CustomRowCellEditEventArgs(e.RowIndex, column, null);
            CustomRowCellEdit(this, args);
            Image image = (args.RepositoryItem as RepositoryItemTextEdit)?.ContextImageOptions.GetImage();
            if (image == null)
                return;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            int size = Math.Min(16, e.CellBounds.Height - 4);
            e.Graphics.DrawImage(image, e.CellBounds.Left + 2, e.CellBounds.Top + (e.CellBounds.Height - size) / 2, size, size);
            var textRect = Rectangle.FromLTRB(e.CellBounds.Left + size + 6, e.CellBounds.Top, e.CellBounds.Right, e.CellBounds.Bottom);
            TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), e.CellStyle.Font, textRect, e.CellStyle.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }
    }
}
