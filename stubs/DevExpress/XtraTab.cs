// Stand-in for DevExpress over Windows Forms: DevExpress.XtraTab (tab control and pages on System.Windows.Forms.TabControl).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>A tab page (System.Windows.Forms.TabPage).</summary>
    public partial class XtraTabPage : TabPage
    {
        public XtraTabPage()
        {
        }

        public XtraTabPage(string text)
            : base(text)
        {
        }
    }

    public partial class TabPageChangingEventArgs : EventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }

        public XtraTabPage Page { get; }

        public bool Cancel { get; set; }
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    /// <summary>The pages of an XtraTabControl (over the TabControl's own TabPages).</summary>
    public partial class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl m_owner;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            m_owner = owner;
        }

        public int Count
        {
            get { return m_owner.BaseTabPages.Count; }
        }

        public XtraTabPage this[int index]
        {
            get { return (XtraTabPage)m_owner.BaseTabPages[index]; }
        }

        public XtraTabPage Add(string text)
        {
            var page = new XtraTabPage(text);
            Add(page);
            return page;
        }

        public void Add(XtraTabPage page)
        {
            m_owner.BaseTabPages.Add(page);
            m_owner.PageAdded();
        }

        public IEnumerator<XtraTabPage> GetEnumerator()
        {
            foreach (TabPage page in m_owner.BaseTabPages)
                yield return (XtraTabPage)page;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A tab control (System.Windows.Forms.TabControl). SelectedPageChanging fires before a page is selected, and also
    /// for the page that is selected when the control is first shown or gets its first page.
    /// </summary>
    public partial class XtraTabControl : TabControl
    {
        private XtraTabPage m_announced;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            Selecting += (s, e) =>
            {
                var page = e.TabPage as XtraTabPage;
                if (page == null || page == m_announced)
                    return;
                var args = new TabPageChangingEventArgs(SelectedTab as XtraTabPage, page);
                SelectedPageChanging?.Invoke(this, args);
                e.Cancel = args.Cancel;
                if (!args.Cancel)
                    m_announced = page;
            };
        }

        public event TabPageChangingEventHandler SelectedPageChanging;

        /// <summary>
        /// Unlike DevExpress, whose XtraTabControl does not derive from TabControl and has one page
        /// collection, this property hides TabControl.TabPages; code that reaches the control as a
        /// TabControl gets the base collection, and pages added through that collection skip
        /// PageAdded.
        /// </summary>
        public new XtraTabPageCollection TabPages { get; }

        internal TabControl.TabPageCollection BaseTabPages
        {
            get { return base.TabPages; }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        internal void PageAdded()
        {
            if (IsHandleCreated && base.TabPages.Count == 1)
                BeginInvoke(new Action(AnnounceSelected));
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            AnnounceSelected();
        }

        private void AnnounceSelected()
        {
            var page = SelectedTab as XtraTabPage;
            if (page == null || page == m_announced)
                return;
            m_announced = page;
            SelectedPageChanging?.Invoke(this, new TabPageChangingEventArgs(null, page));
        }
    }
}
