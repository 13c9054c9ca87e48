using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SimplePacking.View.Base;
using SimplePacking.View.Base.ErrorHandling;

namespace SimplePacking.View.OperatorWorkplace.Impl
{
    /// <summary>
    /// Errors and messages of a panel view, shown over the panel on the UI thread like the form's.
    /// </summary>
    internal partial class UserControlViewBase
    {
        public void ShowError(ErrorInfo errorInfo)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { ShowError(errorInfo); }));
                return;
            }

            MessageDialogs.MessageDialogs.ShowError(errorInfo, this);
        }

        public void ShowMessage(MessageInfo messageInfo)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { ShowMessage(messageInfo); }));
                return;
            }

            XtraMessageBox.Show(this, messageInfo.Message, messageInfo.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
