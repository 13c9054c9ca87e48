/*
 * Binds tab pages to presenter types and builds each presenter only when its page is selected.
 * AddPage creates a titled page and records the page's presenter type, returning the integration
 * for chaining. Each SelectedPageChanging to a recorded page asks the factory for a new presenter,
 * places its view in the page and awaits RunAsync. Pages not added through AddPage are ignored.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTab;
using SimplePacking.Presenter.Base;
using SimplePacking.View.OperatorWorkplace.Impl.Integration;
using SimplePacking.View.Base;

namespace SimplePackingDesktop.Integration
{
    internal class XtraTabControlIntegration
    {
        private readonly XtraTabControl _tabControl;
        private readonly IPresentersFactory _presenterFactory;

        private readonly Dictionary<XtraTabPage, Type> _pages
            = new Dictionary<XtraTabPage, Type>();
        
        public XtraTabControlIntegration(XtraTabControl xtraTabControl, IPresentersFactory presenterFactory)
        {
            _tabControl = xtraTabControl;
            _tabControl.SelectedPageChanging += TabControl_OnSelectedPageChanging;
            _presenterFactory = presenterFactory;
        }

        public XtraTabControlIntegration AddPage<TPresenter>(string title)
        {            
            // The page object returned by TabPages.Add is the dictionary key, so the presenter
            // lookup matches by page instance, not by title.
            _pages[_tabControl.TabPages.Add(title)] = typeof(TPresenter);
            return this;
        }
       
        private async void TabControl_OnSelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            if (!_pages.TryGetValue(e.Page, out var presenterType))
            {
                return;
            }

            var presenter = _presenterFactory.CreatePresenter(presenterType);
            e.Page.IntegrateView(presenter.GetView());
            await presenter.RunAsync();
        }        
    }
}
