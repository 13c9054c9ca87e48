// Stand-in for DevExpress over Windows Forms: DevExpress.Data (selection events, sort order) and the data namespaces the parts import.
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    /// <summary>A change of the selected rows: Action and the row handle (-1 when many rows changed).</summary>
    public partial class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow)
        {
            Action = action;
            ControllerRow = controllerRow;
        }

        public CollectionChangeAction Action { get; }

        public int ControllerRow { get; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.Data.Filtering
{
    // Imported by the parts; no type of it is used.
    internal static partial class NamespaceMarker
    {
    }
}

namespace DevExpress.DataProcessing.InMemoryDataProcessor
{
    // Imported by the parts; no type of it is used.
    internal static partial class NamespaceMarker
    {
    }
}
