// Stand-in for DevExpress over Windows Forms: members the editor's data screens use beyond the other files.
using System.ComponentModel;

namespace DevExpress.XtraEditors
{
    public partial class ListBoxControl : ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
