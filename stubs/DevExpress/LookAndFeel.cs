// Stand-in for DevExpress over Windows Forms: DevExpress.LookAndFeel and DevExpress.XtraEditors.Filtering, imported by the parts (no type of them is used).
namespace DevExpress.LookAndFeel
{
    internal static partial class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraEditors.Filtering
{
    internal static partial class NamespaceMarker
    {
    }
}
