using System;
using SimplePacking.History;

namespace SimplePacking
{
    /// <summary>
    /// Changes made in the project's data set through the table editors; HistoryManager records them for undo.
    /// </summary>
    public interface IDataSetChangedNotify
    {
        event EventHandler<CellChangedEventArgs_Legacy> CellChanged_Legacy;
        event EventHandler<CellChangedEventArgs> CellChanged;
        event EventHandler<RowEventArgs> RowAdded;
        event EventHandler<RowEventArgs> RowDeleted;
        event EventHandler<RowChangedEventArgs> RowChanged;
        event EventHandler<ColumnAddedEventArgs> ColumnAdded;
        event EventHandler<ColumnDeletedEventArgs> ColumnDeleted;
        event EventHandler<ColumnPropertiesChangedArgs> ColumnPropertiesChanged;
    }
}
