/*
 * Places a view inside a DevExpress tab page by delegating to the view's own
 * IntegrateToXtraTabPage, then returns the page so calls can chain.
 */
using System;

using DevExpress.XtraTab;

using SimplePacking.View.Base;
using SimplePacking.View.OperatorWorkplace.Impl.Integration;

namespace SimplePacking.View.OperatorWorkplace.Impl.Integration
{
    public static class XtraTabControlExtensions
    {
        public static XtraTabPage IntegrateView<TView>(this XtraTabPage page, TView view)
            where TView : IView
        {
            if (view is UserControlViewBase viewBase)
            {
                viewBase.IntegrateToXtraTabPage(page);
            }
            else
            {
                // Views not deriving from UserControlViewBase are rejected; the message names
                // TView, not the runtime type.
                throw new NotSupportedException(string.Format("Failed to integrate view {0} into XtraTabPage",
                    typeof (TView)));
            }

            return page;
        }
    }
}
