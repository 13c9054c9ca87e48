/*
 * Lets a user control act as an IView by living inside an XtraTabPage instead of its own window.
 * IntegrateToXtraTabPage docks the control into a page and remembers that page, and Close later
 * uses it to detach the control, so integration must come first. GetView recovers such a view from
 * a page.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using SimplePacking.View.Base;
using SimplePacking.View.Base.ErrorHandling;

namespace SimplePacking.View.OperatorWorkplace.Impl
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design",
        "CA1001:Types that own disposable fields should be disposable", Justification = "form")]
    internal partial class UserControlViewBase : XtraUserControl, IView
    {
        private Control _integratedTo;

        public IAwait Await()
        {
            return new AwaitImpl(this);
        }

        /// <summary>
        /// Throws NullReferenceException if IntegrateToXtraTabPage was never called; removing from
        /// Controls detaches the control without disposing it.
        /// </summary>
        public void Close()
        {
            _integratedTo.Controls.Remove(this);
        }

        /// <summary>
        /// Nothing to do: the control appears as part of its tab page once integrated.
        /// </summary>
        void IView.Show()
        {
        }

        internal void IntegrateToXtraTabPage(XtraTabPage page)
        {
            _integratedTo = page;
            page.Controls.Add(this);
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Returns the first child control of the page that is a UserControlViewBase, or null when
        /// the page holds none.
        /// </summary>
        internal static UserControlViewBase GetView(XtraTabPage page)
        {
            var e = page.Controls.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current is UserControlViewBase view)
                {
                    return view;
                }
            }
            return null;
        }

        private class AwaitImpl : IAwait
        {
            private readonly XtraUserControl _page;
            private readonly Cursor _formCursor;

            public System.Threading.CancellationToken CancellationToken
            {
                get { return _cts.Token; }
            }

            private readonly System.Threading.CancellationTokenSource _cts = new System.Threading.CancellationTokenSource();

            /// <summary>
            /// The control's cursor is saved before the wait cursor is set, and the control stays
            /// disabled until Dispose restores both.
            /// </summary>
            public AwaitImpl(XtraUserControl page)
            {
                _page = page;
                _formCursor = _page.Cursor;
                _page.Enabled = false;
                _page.Cursor = Cursors.WaitCursor;
            }

            public void Dispose()
            {
                _cts.Dispose();

                _page.Enabled = true;
                _page.Cursor = _formCursor;
            }
        }
    }
}
