/*
 * Shows an ErrorInfo as a modal DevExpress message box with one OK button, owned by the given
 * window, with the icon chosen from the error's severity.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using SimplePacking.View.Base;
using SimplePacking.View.Base.ErrorHandling;

namespace SimplePacking.View.OperatorWorkplace.Impl.MessageDialogs
{
    public static class MessageDialogs
    {
        public static void ShowError(ErrorInfo errorInfo, IWin32Window window)
        {
            MessageBoxIcon icon;

            switch (errorInfo.Severity)
            {
                case ErrorSeverity.Error:
                    icon = MessageBoxIcon.Error;
                    break;
                case ErrorSeverity.Warning:
                    icon = MessageBoxIcon.Warning;
                    break;
                case ErrorSeverity.Critical:
                    // In Windows Forms, MessageBoxIcon.Stop has the same value as Error, so
                    // Critical and Error show the same icon.
                    icon = MessageBoxIcon.Stop;
                    break;
                default:
                    // Any other severity throws before any box is shown.
                    throw new ArgumentOutOfRangeException("Severity");
            }

            XtraMessageBox.Show(window, errorInfo.Message, errorInfo.Title, MessageBoxButtons.OK, icon);
        }
    }
}
