/*
 * These classes are undo and redo records for edits to data tables shown in grids. Each record
 * subclasses HistoryItem and keeps enough state to revert its change and to apply it again. The
 * event-argument classes carry the details of a cell edit, a column add or delete, or a column
 * rename to the code that builds a record. The column records keep that args object and read from
 * it later. Cell records find their row by its index in the table, so that index must still name
 * the same row when Undo or Redo runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SimplePacking.DataBase;

namespace SimplePacking.History
{
    public class CellChangedEventArgs_Legacy : EventArgs
    {
        public DataGridViewCell Cell;
        public DataRow Row;
        public DataColumn Column;
        public object BeforeValue;
        public object AfterValue;

        public CellChangedEventArgs_Legacy()
        {
        }

        public CellChangedEventArgs_Legacy(DataGridViewCell cell, DataRow row, DataColumn column, object beforeValue, object afterValue)
        {
            Cell = cell;
            Row = row;
            Column = column;
            BeforeValue = beforeValue;
            AfterValue = afterValue;
        }
    }

    /// <summary>
    /// BeforeValues and AfterValues are arrays, so one event can describe several values of a
    /// single row at once.
    /// </summary>
    public class CellChangedEventArgs : EventArgs
    {
        public GridControlEx GridControl;
        public DataTable Table;
        public DataRow Row;
        public object[] BeforeValues;
        public object[] AfterValues;

        public CellChangedEventArgs()
        {
        }

        public CellChangedEventArgs(GridControlEx gridControl, DataTable table, DataRow dataRow, object[] beforeValues, object[] afterValues)
        {
            GridControl = gridControl;
            Table = table;
            Row = dataRow;
            BeforeValues = beforeValues;
            AfterValues = afterValues;
        }
    }

	/// <summary>
	/// Records one cell edit in a table bound to a WinForms DataGridView. It stores the row's
	/// position and the grid cell's coordinates rather than the row and cell objects.
	/// </summary>
	public class CellChangedHistory_Legacy : HistoryItem
	{
		private readonly int m_dataGridViewCellCol;
		private readonly int m_dataGridViewCellRow;
		private readonly DataGridView m_dataGridView;

		public int Index;
		public DataTable DataTable;
		public readonly DataColumn Column;
		public readonly object BeforeValue;
		public readonly object AfterValue;

		public CellChangedHistory_Legacy(DataGridViewCell dataGridViewCell, DataRow row, DataColumn column, object beforeValue, object afterValue)
		{
			DataTable = row.Table;
			// The index is taken once, here. If rows are inserted, removed or reordered in the
			// table before Undo or Redo, Rows[Index] can name a different row. A row that is not
			// in its table gives -1.
			Index = row.Table.Rows.IndexOf(row);
			Column = column;
			BeforeValue = beforeValue;
			AfterValue = afterValue;

			// Only the grid and the cell coordinates are kept. Undo and Redo look the cell up
			// again just to invalidate it, so the grid repaints the value written to the table.
			m_dataGridViewCellCol = dataGridViewCell.ColumnIndex;
			m_dataGridViewCellRow = dataGridViewCell.RowIndex;
			m_dataGridView = dataGridViewCell.DataGridView;
		}

		public override void Undo()
		{
			DataGridViewCell dataGridViewCell1 = m_dataGridView[m_dataGridViewCellCol, m_dataGridViewCellRow];

			// The value is written into the DataTable, not the grid cell. The grid shows the new
			// value only after InvalidateCell forces a repaint.
			DataTable.Rows[Index][Column] = BeforeValue;
			m_dataGridView.InvalidateCell(dataGridViewCell1);
		}

		public override void Redo()
		{
			DataGridViewCell dataGridViewCell1 = m_dataGridView[m_dataGridViewCellCol, m_dataGridViewCellRow];

			DataTable.Rows[Index][Column] = AfterValue;
			m_dataGridView.InvalidateCell(dataGridViewCell1);
		}
	}

	/// <summary>
	/// This is the DevExpress grid version. The caller passes the row index directly, and after
	/// each write RefreshDataSource reloads the whole grid from its source instead of repainting
	/// one cell.
	/// </summary>
	public class CellChangedHistory : HistoryItem
	{
		private GridControlEx m_gridControl;
		private DataTable Table;
		private DataColumn Column;
		private int DataRowIdx;

		public object BeforeValue;
		public object AfterValue;

		public CellChangedHistory(GridControlEx gridControl, DataTable table, DataColumn column, int dataRowIdx, object beforeValue, object afterValue)
		{
			m_gridControl = gridControl;
			Table = table;
			Column = column;
			DataRowIdx = dataRowIdx;

			BeforeValue = beforeValue;
			AfterValue = afterValue;
		}


		public override void Undo()
		{
			Table.Rows[DataRowIdx][Column] = BeforeValue;
			m_gridControl.RefreshDataSource();
		}

		public override void Redo()
		{
			Table.Rows[DataRowIdx][Column] = AfterValue;
			m_gridControl.RefreshDataSource();
		}
	}

    /// <summary>
    /// Replays an add or remove of a set of objects on any IList. Undo applies the opposite action
    /// and Redo repeats the original one. Any other CollectionChangeAction value makes both methods
    /// do nothing.
    /// </summary>
    public class CollectionChangedHistory : HistoryItem
    {
        public readonly IList Collection;
        public readonly object[] Objects;
        public readonly CollectionChangeAction Action;

        public CollectionChangedHistory(IList collection, object[] objs, CollectionChangeAction action)
        {
            Collection = collection;
            Objects = objs;
            Action = action;
        }

        public override void Undo()
        {
            if (Action == CollectionChangeAction.Add)
            {
                foreach (object obj in Objects)
                {
                    Collection.Remove(obj);
                }
            }
            else if (Action == CollectionChangeAction.Remove)
            {
                foreach (object obj in Objects)
                {
                    // Add appends, so a removed object comes back at the end of the list rather
                    // than at its old position.
                    Collection.Add(obj);
                }
            }
        }

        public override void Redo()
        {
            if (Action == CollectionChangeAction.Add)
            {
                foreach (object obj in Objects)
                {
                    Collection.Add(obj);
                }
            }
            else if (Action == CollectionChangeAction.Remove)
            {
                foreach (object obj in Objects)
                {
                    Collection.Remove(obj);
                }
            }
        }
    }

    /// <summary>
    /// Groups several records into one step. Undo walks Items from last to first so each later
    /// change is reverted before an earlier change it may depend on. For example, with [add column,
    /// set cell], Undo reverts the cell first and then removes the column. Redo runs in insertion
    /// order, and an empty list does nothing.
    /// </summary>
    internal class CollectionHistoryItem : HistoryItem
    {
        public readonly List<HistoryItem> Items = new List<HistoryItem>();

        public override void Undo()
        {
            for (int i = Items.Count - 1;i > -1;--i)
            {
                Items[i].Undo();
            }
        }

        public override void Redo()
        {
            Items.ForEach(x => x.Redo());
        }
    }

	public class ColumnAddedEventArgs : EventArgs
	{
		public readonly GridView GridView;
		public readonly GridColumn GridColumn;
		public readonly DataColumn DataColumn;
        public readonly DataTable DataTable;

		public ColumnAddedEventArgs(GridView gridView, GridColumn gridColumn, DataTable dataTable, DataColumn dataColumn)
		{
			GridView = gridView;
			GridColumn = gridColumn;
			DataColumn = dataColumn;
            DataTable = dataTable;
		}
	}

	/// <summary>
	/// Undo removes the data column and then the grid column. Redo adds the same two objects back
	/// and sets the grid column visible so it shows again.
	/// </summary>
	public class ColumnAddedHistory : HistoryItem
	{
		private readonly ColumnAddedEventArgs m_eventArgs;

		public ColumnAddedHistory(ColumnAddedEventArgs eventArgs)
		{
			m_eventArgs = eventArgs;
		}

		public override void Undo()
		{
			m_eventArgs.DataTable.Columns.Remove(m_eventArgs.DataColumn);
			m_eventArgs.GridView.Columns.Remove(m_eventArgs.GridColumn);
		}

		public override void Redo()
		{
			m_eventArgs.DataTable.Columns.Add(m_eventArgs.DataColumn);
			m_eventArgs.GridView.Columns.Add(m_eventArgs.GridColumn);
			m_eventArgs.GridColumn.Visible = true;
		}
	}

	public class ColumnDeletedEventArgs : EventArgs
	{
		public readonly GridView GridView;
		public readonly GridColumn GridColumn;
		public readonly DataColumn DataColumn;
        public readonly DataTable DataTable;
		/// <summary>
		/// ColumnData holds the deleted column's values in row order: entry i belongs to Rows[i].
		/// </summary>
		public readonly List<object> ColumnData;

		public ColumnDeletedEventArgs(GridView gridView, GridColumn gridColumn, DataTable dataTable, DataColumn dataColumn, List<object> columnData)
		{
			GridView = gridView;
			GridColumn = gridColumn;
			DataTable = dataTable;
			DataColumn = dataColumn;
			ColumnData = columnData;
		}
	}

	public class ColumnDeletedHistory : HistoryItem
	{
		private readonly ColumnDeletedEventArgs m_eventArgs;

		public ColumnDeletedHistory(ColumnDeletedEventArgs eventArgs)
		{
			m_eventArgs = eventArgs;
		}

		public override void Undo()
		{
			m_eventArgs.DataTable.Columns.Add(m_eventArgs.DataColumn);
			// The data column is added back first, because the row indexer needs the column to be
			// in the table. Values are restored only for rows present both in the snapshot and in
			// the table. For example, 5 saved values and 3 rows restore 3 values. Rows beyond the
			// snapshot keep the column's default.
			for (int i = 0, j = Math.Min(m_eventArgs.ColumnData.Count, m_eventArgs.DataTable.Rows.Count);i < j;++i)
			{
				m_eventArgs.DataTable.Rows[i][m_eventArgs.DataColumn] = m_eventArgs.ColumnData[i];
			}
			m_eventArgs.GridView.Columns.Add(m_eventArgs.GridColumn);
			m_eventArgs.GridColumn.Visible = true;
		}

		public override void Redo()
		{
			// Removes the grid column before the data column, the reverse of Undo's order. Values
			// are not captured again, so ColumnData still holds those saved when the column was
			// first deleted.
			m_eventArgs.GridView.Columns.Remove(m_eventArgs.GridColumn);
			m_eventArgs.DataTable.Columns.Remove(m_eventArgs.DataColumn);
		}
	}

    public class ColumnPropertiesChangedArgs : EventArgs
    {
        public readonly string OldName;
        public readonly string NewName;
        public readonly Hashtable OldProperties;
        public readonly Hashtable NewProperties;
        public readonly DataColumn DataColumn;
        public readonly GridColumn GridColumn;
        public readonly Common.INotifyProjectChanged ProjectChangedNotifier;

        public ColumnPropertiesChangedArgs(string oldName, string newName, Hashtable oldProperties, Hashtable newProperties, DataColumn dataColumn, GridColumn gridColumn, Common.INotifyProjectChanged projectChangedNotifier)
        {
            ProjectChangedNotifier = projectChangedNotifier;
            OldName = oldName;
            NewName = newName;
            OldProperties = oldProperties;
            NewProperties = newProperties;
            DataColumn = dataColumn;
            GridColumn = gridColumn;
        }
    }

    /// <summary>
    /// Undo and Redo each apply one snapshot: a name and a property table. The name goes to both
    /// the data column's ColumnName and Caption, and to the grid column's FieldName, Caption and
    /// Name. After that the project-changed notifier is told about the change.
    /// </summary>
    public class ColumnPropertiesChangedHistory : HistoryItem
    {
        private readonly ColumnPropertiesChangedArgs m_args;

        public ColumnPropertiesChangedHistory(ColumnPropertiesChangedArgs args)
        {
            m_args = args;
        }

        public override void Undo()
        {
            m_args.DataColumn.ColumnName = m_args.DataColumn.Caption = m_args.OldName;
            // Clearing first ensures that keys found only in the other snapshot do not survive. It
            // also keeps Add from throwing on a key that is already present.
            m_args.DataColumn.ExtendedProperties.Clear();
            foreach (DictionaryEntry dictionaryEntry in m_args.OldProperties)
            {
                m_args.DataColumn.ExtendedProperties.Add(dictionaryEntry.Key, dictionaryEntry.Value);
            }

            // FieldName has to match the data column's new ColumnName for the DevExpress grid
            // column to keep finding its data.
            m_args.GridColumn.FieldName = m_args.GridColumn.Caption = m_args.GridColumn.Name = m_args.OldName;
            m_args.ProjectChangedNotifier.OnProjectChanged();
        }

        public override void Redo()
        {
            m_args.DataColumn.ColumnName = m_args.DataColumn.Caption = m_args.NewName;
            m_args.DataColumn.ExtendedProperties.Clear();
            foreach (DictionaryEntry dictionaryEntry in m_args.NewProperties)
            {
                m_args.DataColumn.ExtendedProperties.Add(dictionaryEntry.Key, dictionaryEntry.Value);
            }

            m_args.GridColumn.FieldName = m_args.GridColumn.Caption = m_args.GridColumn.Name = m_args.NewName;
            m_args.ProjectChangedNotifier.OnProjectChanged();
        }
    }

	/// <summary>
	/// Undo reverts the recorded change and Redo applies it again. Records keep no link to any
	/// history list, so the caller decides the order in which they run.
	/// </summary>
	public abstract class HistoryItem
    {
        public abstract void Undo();

        public abstract void Redo();
    }
}
