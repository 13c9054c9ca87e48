/*
 * Undo entries for data table rows, plus the event argument types that the data set notifier
 * passes to the history manager. Added and deleted rows are remembered by table, position and
 * values. They are reversed by removing the row at that position or by inserting a fresh row built
 * from the stored values; edited rows have their whole value array swapped.
 */
using System;
using System.Data;

namespace SimplePacking.History
{
    /// <summary>
    /// Добавление строки в таблицу
    /// </summary>
    public class RowAddedHistory : HistoryItem
    {
        public readonly DataTable Table;
        public readonly int Index;
        public object[] Clone;

        public RowAddedHistory(DataTable table, DataRow row)
        {
            Table = table;
            // The position is read once, at construction, so Undo and Redo depend on the rows
            // before it keeping their places: RemoveAt(2) removes whatever row is at index 2 at
            // that moment.
            Index = table.Rows.IndexOf(row);
            Clone = row.ItemArray;
        }
        public override void Undo()
        {
            Table.Rows.RemoveAt(Index);
        }

        public override void Redo()
        {
            // Redo inserts a new DataRow built from the stored values at the remembered position,
            // not the original row object.
            var newRow = Table.NewRow();
            newRow.ItemArray = Clone;
            Table.Rows.InsertAt(newRow, Index);
        }
    }

    public class RowChangedHistory : HistoryItem
    {
        readonly RowChangedEventArgs m_eventArgs;

        public RowChangedHistory(RowChangedEventArgs eventArgs)
        {
            m_eventArgs = eventArgs;
        }

        public override void Redo()
        {
            // Both directions assign to the same DataRow held in the event args, replacing all of
            // its values at once.
            m_eventArgs.Row.ItemArray = m_eventArgs.AfterItems;
        }

        public override void Undo()
        {
            m_eventArgs.Row.ItemArray = m_eventArgs.BeforeItems;
        }
    }

    /// <summary>
    /// Удаление строки из таблицы
    /// </summary>
    public class RowDeletedHistory : HistoryItem
    {
        public readonly DataTable Table;
        public object[] Clone;
        public readonly int Index;

        public RowDeletedHistory(DataTable table, DataRow row)
        {
            Table = table;
            // As with RowAddedHistory, the position is taken when the entry is built, and both
            // Undo and Redo work by index from then on.
            Index = table.Rows.IndexOf(row);
            Clone = row.ItemArray;
        }

        public override void Undo()
        {
            var newRow = Table.NewRow();
            newRow.ItemArray = Clone;
            Table.Rows.InsertAt(newRow, Index);
        }

        public override void Redo()
        {
            Table.Rows.RemoveAt(Index);
        }
    }

    public class RowEventArgs : EventArgs
    {
        public readonly DataRow Row;
        public readonly DataTable Table;

        public RowEventArgs(DataRow row, DataTable table)
        {
            Row = row;
            Table = table;
        }
    }

    /// <summary>
    /// BeforeItems and AfterItems are whole value arrays of the row, which RowChangedHistory writes
    /// back unchanged.
    /// </summary>
    public class RowChangedEventArgs : EventArgs
    {
        public readonly DataRow Row;
        public readonly object[] BeforeItems;
        public readonly object[] AfterItems;

        public RowChangedEventArgs(DataRow row, object[] beforeItems, object[] afterItems)
        {
            Row = row;
            BeforeItems = beforeItems;
            AfterItems = afterItems;
        }
    }

}
