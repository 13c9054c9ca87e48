// Stand-in for DevExpress over Windows Forms: what the editor's settings and licence screens need beyond the other files.
using System;

namespace DevExpress.XtraEditors
{
    public partial class LookUpEdit
    {
        private static readonly object s_noEditValue = new object();

        private object m_pendingEditValue = s_noEditValue;

        /// <summary>
        /// A bound combo box takes its items, and the data source's current row, only when it gets its binding
        /// context (when the form is shown): an edit value set before that is applied again then.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            if (BindingContext != null && DataSource != null && m_pendingEditValue != s_noEditValue)
                EditValue = m_pendingEditValue;
        }
    }
}
