using DevExpress.XtraGrid;

namespace SimplePacking.DataBase
{
    /// <summary>
    /// The grid of the editor's data screens; history entries keep it to show restored values again.
    /// </summary>
    public class GridControlEx : GridControl
    {
    }
}
