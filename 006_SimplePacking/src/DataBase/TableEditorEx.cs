/*
 * Binds a grid to one named table of a project's DataSet and turns the table's own row events into
 * the RowAdded, RowChanged and RowDeleted events of IDataSetChangedNotify, with the control itself
 * as the notifier. AttachProject must run before the buttons do anything: it drops the handlers of
 * the previous table, rebuilds the columns, rebinds the grid and subscribes to the new table. A
 * change is reported in two steps that share m_beforeItems: RowChanging stores the old values, and
 * RowChanged sends them with the new ones.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Common;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SimplePacking.History;

namespace SimplePacking.DataBase
{
    /// <summary>
    /// Grid editor of one table of the project's data set: rows are edited in the grid, added and deleted with the
    /// buttons above it. Added, deleted and changed rows are reported through ChangedNotify.
    /// </summary>
    public class TableEditorEx : UserControl, IDataSetChangedNotify
    {
        /// <summary>
        /// Fixed per subclass; looked up in each attached project's DataSet and also used as the
        /// grid's DataMember.
        /// </summary>
        private readonly string m_tableName;
        private readonly GridControlEx m_gridControl = new GridControlEx();
        private readonly GridView m_gridView = new GridView();
        /// <summary>
        /// Null until a project that has this table is attached; AddRow does nothing while it is
        /// null.
        /// </summary>
        private DataTable m_table;
        /// <summary>
        /// Values of the row being changed, taken in RowChanging and reported with the new ones in RowChanged.
        /// </summary>
        private object[] m_beforeItems;

        protected TableEditorEx(string tableName)
        {
            m_tableName = tableName;

            var toolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            toolStrip.Items.Add("Добавить", null, (s, e) => AddRow());
            toolStrip.Items.Add("Удалить", null, (s, e) => DeleteSelectedRows());

            // Multi-selection lets the delete button remove several rows at once.
            m_gridView.OptionsSelection.MultiSelect = true;
            m_gridControl.MainView = m_gridView;
            m_gridControl.Dock = DockStyle.Fill;

            Controls.Add(m_gridControl);
            Controls.Add(toolStrip);
        }

        public IDataSetChangedNotify ChangedNotify
        {
            get { return this; }
        }

        /// <summary>
        /// Shows the project's table (byte[] columns are left out, Id is read-only) and follows its changes.
        /// </summary>
        public void AttachProject(Project project)
        {
            if (m_table != null)
            {
                m_table.RowChanging -= Table_RowChanging;
                m_table.RowChanged -= Table_RowChanged;
                m_table.RowDeleting -= Table_RowDeleting;
            }

            // A null project, or a DataSet without this table, leaves m_table null and the grid
            // empty.
            m_table = project?.DataSet.Tables[m_tableName];

            m_gridControl.DataSource = null;
            m_gridView.Columns.Clear();
            if (m_table == null)
                return;

            // Binary columns get no grid column; every other column appears in table order, since
            // VisibleIndex is the count of columns added so far.
            foreach (DataColumn dataColumn in m_table.Columns.Cast<DataColumn>().Where(x => x.DataType != typeof(byte[])))
            {
                var column = new GridColumn { FieldName = dataColumn.ColumnName, Caption = dataColumn.Caption, Visible = true, VisibleIndex = m_gridView.Columns.Count };
                column.OptionsColumn.AllowEdit = dataColumn.ColumnName != "Id";
                m_gridView.Columns.Add(column);
            }
            m_gridControl.DataMember = m_tableName;
            m_gridControl.DataSource = project.DataSet;

            // Subscribed only after binding and only when the table exists, so the unsubscribe
            // above matches a real subscription.
            m_table.RowChanging += Table_RowChanging;
            m_table.RowChanged += Table_RowChanged;
            m_table.RowDeleting += Table_RowDeleting;
        }

        internal void AddRow()
        {
            if (m_table == null)
                return;

            // The new row takes the columns' defaults; Rows.Add raises RowChanged with Add, which
            // becomes RowAdded.
            m_table.Rows.Add(m_table.NewRow());
        }

        internal void DeleteSelectedRows()
        {
            // Deleting from the highest handle down keeps the lower handles pointing at their
            // rows.
            foreach (int rowHandle in m_gridView.GetSelectedRows().OrderByDescending(x => x))
                m_gridView.DeleteRow(rowHandle);
        }

        private void Table_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action != DataRowAction.Change)
                return;

            // The Current version holds the values from before this edit; a row without one uses
            // ItemArray instead.
            m_beforeItems = e.Row.HasVersion(DataRowVersion.Current)
                ? m_table.Columns.Cast<DataColumn>().Select(x => e.Row[x, DataRowVersion.Current]).ToArray()
                : e.Row.ItemArray;
        }

        private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add)
                RowAdded?.Invoke(this, new RowEventArgs(e.Row, m_table));
            else if (e.Action == DataRowAction.Change)
                RowChanged?.Invoke(this, new RowChangedEventArgs(e.Row, m_beforeItems, e.Row.ItemArray));
        }

        private void Table_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            // Raised before the row leaves the table, so handlers can still read its values.
            RowDeleted?.Invoke(this, new RowEventArgs(e.Row, m_table));
        }

        public event EventHandler<CellChangedEventArgs_Legacy> CellChanged_Legacy;
        public event EventHandler<CellChangedEventArgs> CellChanged;
        public event EventHandler<RowEventArgs> RowAdded;
        public event EventHandler<RowEventArgs> RowDeleted;
        public event EventHandler<RowChangedEventArgs> RowChanged;
        public event EventHandler<ColumnAddedEventArgs> ColumnAdded;
        public event EventHandler<ColumnDeletedEventArgs> ColumnDeleted;
        public event EventHandler<ColumnPropertiesChangedArgs> ColumnPropertiesChanged;
    }
}
