/*
 * Base form for editor views that maps the view interface's show, close and error calls onto the
 * DevExpress form. It also offers a busy scope, which disables the form and shows a wait cursor
 * until the scope is disposed.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using SimplePacking.Presenter.Editor.ErrorHandling;

namespace SimplePacking.View.Editor.Impl
{
    internal class ViewBase : XtraForm, IView
    {
        public IAwait Await()
        {
            return new AwaitImpl(this);
        }

        void IView.Close()
        {
            base.Close();
        }

        public void Dispose()
        {
            base.Dispose();
        }

        void IView.Show()
        {
            // Showing is modal: ShowDialog blocks the caller until the form closes.
            base.ShowDialog();
        }

        public void ShowError(ErrorInfo errorInfo)
        {
            // Error and Critical both use the error icon. Any other severity throws before a
            // message box appears.
            MessageBoxIcon icon = errorInfo.Severity switch
            {
                ErrorSeverity.Warning => MessageBoxIcon.Warning,
                ErrorSeverity.Error => MessageBoxIcon.Error,
                ErrorSeverity.Critical => MessageBoxIcon.Error,
                _ => throw new System.ArgumentOutOfRangeException("Severity"),
            };
            _ = XtraMessageBox.Show(this, errorInfo.Message, errorInfo.Title, MessageBoxButtons.OK, icon);
        }

        private class AwaitImpl : IAwait
        {
            public AwaitImpl(XtraForm form)
            {
                _form = form;
                // The current cursor is saved before the wait cursor is set, so Dispose can
                // restore the cursor the form actually had.
                _formCursor = _form.Cursor;

                _form.Enabled = false;
                _form.Cursor = Cursors.WaitCursor;
            }

            private readonly CancellationTokenSource _cts = new CancellationTokenSource();
            private readonly XtraForm _form;
            private readonly Cursor _formCursor;

            public CancellationToken CancellationToken => _cts.Token;

            /// <summary>
            /// Ending the scope re-enables the form and restores its cursor. Without this call, for
            /// example from a using block, the form stays disabled.
            /// </summary>
            public void Dispose()
            {
                _cts.Dispose();

                _form.Enabled = true;
                _form.Cursor = _formCursor;
            }
        }
    }
}
