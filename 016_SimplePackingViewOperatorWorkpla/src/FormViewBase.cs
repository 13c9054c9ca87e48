/*
 * Wraps an XtraForm as an IView so callers can show it modally, close it, report errors and
 * messages in message boxes, and block input during long work. Close, ShowError and ShowMessage
 * check InvokeRequired and re-enter themselves through Invoke. That lets worker threads call them
 * while the form is still touched only on its UI thread. Await returns a disposable object that
 * keeps the form disabled until it is disposed.
 */
using System.Windows.Forms;
using System;
using DevExpress.XtraEditors;
using SimplePacking.View.Base;
using SimplePacking.View.Base.ErrorHandling;

namespace SimplePacking.View.OperatorWorkplace.Impl
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design",
        "CA1001:Types that own disposable fields should be disposable", Justification = "Form")]
    internal class FormViewBase : XtraForm, IView
    {
        public IAwait Await()
        {
            return new AwaitImpl(this);
        }

        /// <summary>
        /// Explicit IView member: from another thread it re-posts the call through Invoke and
        /// returns, so Close runs only on the form's own thread.
        /// </summary>
        void IView.Close()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { Close();}));
                return;
            }

            Close();
        }

        public void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// ShowDialog blocks the caller until the form closes, so showing through IView is always
        /// modal.
        /// </summary>
        void IView.Show()
        {
            ShowDialog();
        }

        public void ShowError(ErrorInfo errorInfo)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { ShowError(errorInfo); }));
                return;
            }

            var icon = MessageBoxIcon.Warning;
            // Each listed severity overwrites the default icon; any other value throws before a
            // message box appears.
            switch (errorInfo.Severity)
            {
                case ErrorSeverity.Warning:
                    icon = MessageBoxIcon.Warning;
                    break;
                // Critical and Error get the same error icon, so the user sees no difference
                // between them.
                case ErrorSeverity.Critical:
                    icon = MessageBoxIcon.Error;
                    break;
                case ErrorSeverity.Error:
                    icon = MessageBoxIcon.Error;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(errorInfo.Severity));
            }

            XtraMessageBox.Show(this, errorInfo.Message, errorInfo.Title, MessageBoxButtons.OK, icon);
        }

        public void ShowMessage(MessageInfo messageInfo)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { ShowMessage(messageInfo); }));
                return;
            }

            var icon = MessageBoxIcon.Warning;
            // Success, Info and Failure all end with the information icon, so the message type
            // changes nothing visible; an unlisted type throws.
            switch (messageInfo.MessageType)
            {
                case MessageType.Success:
                    icon = MessageBoxIcon.Information;
                    break;
                case MessageType.Info:
                    icon = MessageBoxIcon.Information;
                    break;
                case MessageType.Failure:
                    icon = MessageBoxIcon.Information; // На ошибку в сообщении другой значок: он раздражает
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(messageInfo.MessageType));
            }

            XtraMessageBox.Show(this, messageInfo.Message, messageInfo.Title, MessageBoxButtons.OK, icon);
        }

        private class AwaitImpl : IAwait
        {
            private readonly XtraForm _form;
            private readonly Cursor _formCursor;

            public System.Threading.CancellationToken CancellationToken
            {
                get { return _cts.Token; }
            }

            private readonly System.Threading.CancellationTokenSource _cts = new System.Threading.CancellationTokenSource();

            /// <summary>
            /// The current cursor is saved before the wait cursor is set, so Dispose can restore
            /// it; disabling the form blocks user input until then.
            /// </summary>
            public AwaitImpl(XtraForm form)
            {
                _form = form;
                _formCursor = _form.Cursor;
                _form.Enabled = false;
                _form.Cursor = Cursors.WaitCursor;
            }

            /// <summary>
            /// Disposing re-enables the form and restores its cursor; afterwards reading
            /// CancellationToken throws ObjectDisposedException because its source is disposed.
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
