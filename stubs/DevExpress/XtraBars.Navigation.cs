// Stand-in for DevExpress over Windows Forms: DevExpress.XtraBars.Navigation (accordion menu and navigation frame on Windows Forms panels and buttons).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Navigation
{
    public enum ElementStyle { Group, Item }

    public enum ScrollBarMode { Default, Auto, Touch, Hidden }

    public enum AccordionControlViewType { Standard, HamburgerMenu }

    public enum AccordionControlState { Normal, Minimized }

    /// <summary>Appearance of an element in its states.</summary>
    public partial class AccordionElementAppearance
    {
        public AppearanceObject Default { get; } = new AppearanceObject();
    }

    /// <summary>Appearance of the accordion as a whole.</summary>
    public partial class AccordionControlAppearance
    {
        public AppearanceObject AccordionControl { get; } = new AppearanceObject();
    }

    public partial class AccordionControlElementImageOptions : ImageOptions
    {
    }

    public partial class AccordionControlElementCollection : Collection<AccordionControlElement>
    {
        internal event EventHandler Changed;

        public void AddRange(AccordionControlElement[] elements)
        {
            foreach (AccordionControlElement element in elements)
                Add(element);
        }

        protected override void InsertItem(int index, AccordionControlElement item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>An entry of the accordion: a group (with child elements, expanded by a click) or an item (Click).</summary>
    public partial class AccordionControlElement : Component
    {
        private string m_text = string.Empty;
        private bool m_expanded;

        public AccordionControlElement()
        {
            Elements = new AccordionControlElementCollection();
            Elements.Changed += (s, e) => OnChanged();
            Appearance.Default.Changed += (s, e) => OnChanged();
            ImageOptions.Changed += (s, e) => OnChanged();
        }

        public event EventHandler Click;

        internal event EventHandler Changed;

        public AccordionElementAppearance Appearance { get; } = new AccordionElementAppearance();

        public AccordionControlElementImageOptions ImageOptions { get; } = new AccordionControlElementImageOptions();

        public AccordionControlElementCollection Elements { get; }

        public string Name { get; set; }

        public ElementStyle Style { get; set; }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; OnChanged(); }
        }

        public bool Expanded
        {
            get { return m_expanded; }
            set { m_expanded = value; OnChanged(); }
        }

        internal void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class AccordionOptionsMinimizing
    {
        private readonly AccordionControl m_owner;
        private AccordionControlState m_state;

        internal AccordionOptionsMinimizing(AccordionControl owner)
        {
            m_owner = owner;
        }

        public AccordionControlState State
        {
            get { return m_state; }
            set
            {
                if (m_state == value)
                    return;
                m_state = value;
                m_owner.OnStateChanged();
            }
        }
    }

    /// <summary>
    /// A side menu (a Panel of flat buttons): groups open and close on a click, items raise their Click and, with
    /// AllowItemSelection, stay highlighted. In the hamburger view a top button toggles the minimized state, where only
    /// the images show.
    /// </summary>
    public partial class AccordionControl : Panel, ISupportInitialize
    {
        private const int MinimizedWidth = 64;
        private int m_normalWidth;
        private int m_initLevel;
        private AccordionControlElement m_selected;
        private bool m_rebuildPending;

        public AccordionControl()
        {
            Elements = new AccordionControlElementCollection();
            Elements.Changed += (s, e) => RequestRebuild();
            OptionsMinimizing = new AccordionOptionsMinimizing(this);
            Appearance.AccordionControl.Changed += (s, e) =>
            {
                Appearance.AccordionControl.ApplyTo(this);
                RequestRebuild();
            };
            AutoScroll = true;
        }

        public event EventHandler StateChanged;

        public AccordionControlAppearance Appearance { get; } = new AccordionControlAppearance();

        public AccordionControlElementCollection Elements { get; }

        public AccordionOptionsMinimizing OptionsMinimizing { get; }

        public bool AllowItemSelection { get; set; }

        public int DistanceBetweenRootGroups { get; set; }

        /// <summary>
        /// Stored but never read in this stub, so element images are drawn at their own size, while
        /// DevExpress scales them with the screen DPI when this option is on.
        /// </summary>
        public DefaultBoolean ScaleImages { get; set; }

        /// <summary>
        /// Stored but never read in this stub, which always scrolls through the Panel's AutoScroll
        /// set in the constructor, while DevExpress uses this value to pick the kind of scroll bar
        /// the accordion shows.
        /// </summary>
        public ScrollBarMode ScrollBarMode { get; set; }

        /// <summary>
        /// Stored but never read in this stub, which always paints with ordinary Windows Forms
        /// buttons, while DevExpress switches the accordion to DirectX rendering when this is True.
        /// </summary>
        public DefaultBoolean UseDirectXPaint { get; set; }

        public AccordionControlViewType ViewType { get; set; }

        public void CollapseAll()
        {
            foreach (AccordionControlElement element in AllElements(Elements))
                element.Expanded = false;
            RequestRebuild();
        }

        internal void OnStateChanged()
        {
            if (OptionsMinimizing.State == AccordionControlState.Minimized)
            {
                m_normalWidth = Width;
                Width = MinimizedWidth;
            }
            else if (m_normalWidth > 0)
            {
                Width = m_normalWidth;
            }
            RequestRebuild();
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private static IEnumerable<AccordionControlElement> AllElements(IEnumerable<AccordionControlElement> elements)
        {
            foreach (AccordionControlElement element in elements)
            {
                yield return element;
                foreach (AccordionControlElement child in AllElements(element.Elements))
                    yield return child;
            }
        }

        private void RebuildButtons()
        {
            if (m_initLevel > 0)
                return;
            foreach (AccordionControlElement element in AllElements(Elements))
            {
                element.Changed -= Element_Changed;
                element.Changed += Element_Changed;
            }

            SuspendLayout();
            var old = new List<Control>();
            foreach (Control c in Controls)
                old.Add(c);
            Controls.Clear();
            foreach (Control c in old)
                c.Dispose();

            var buttons = new List<Control>();
            if (ViewType == AccordionControlViewType.HamburgerMenu)
            {
                var hamburger = MakeButton("\u2261", null, 0);
                hamburger.Font = new Font(Font.FontFamily, 18f);
                hamburger.Click += (s, e) => OptionsMinimizing.State =
                    OptionsMinimizing.State == AccordionControlState.Minimized ? AccordionControlState.Normal : AccordionControlState.Minimized;
                buttons.Add(hamburger);
            }
            AddButtons(Elements, 0, buttons);

            // Dock=Top stacks the last added control on top, so they go in reverse order.
            for (int i = buttons.Count - 1; i >= 0; i--)
                Controls.Add(buttons[i]);
            ResumeLayout(true);
        }

        private void Element_Changed(object sender, EventArgs e)
        {
            RequestRebuild();
        }

        /// <summary>Rebuilds later when the handle exists, so a button is never disposed inside its own Click.</summary>
        private void RequestRebuild()
        {
            if (!IsHandleCreated)
            {
                RebuildButtons();
                return;
            }
            if (m_rebuildPending)
                return;
            m_rebuildPending = true;
            BeginInvoke(new Action(() =>
            {
                m_rebuildPending = false;
                if (!IsDisposed)
                    RebuildButtons();
            }));
        }

        private void AddButtons(IEnumerable<AccordionControlElement> elements, int level, List<Control> buttons)
        {
            bool minimized = OptionsMinimizing.State == AccordionControlState.Minimized;
            foreach (AccordionControlElement element in elements)
            {
                var button = MakeButton(minimized ? string.Empty : element.Text, element, level);
                AccordionControlElement el = element;
                button.Click += (s, e) => ElementClicked(el);
                if (level == 0 && buttons.Count > 0 && DistanceBetweenRootGroups > 0)
                    button.Margin = new Padding(0, DistanceBetweenRootGroups, 0, 0);
                buttons.Add(button);
                if (element.Style == ElementStyle.Group && element.Expanded && !minimized)
                    AddButtons(element.Elements, level + 1, buttons);
            }
        }

        private Button MakeButton(string text, AccordionControlElement element, int level)
        {
            var button = new Button
            {
                Text = text,
                Dock = DockStyle.Top,
                FlatStyle = FlatStyle.Flat,
                TextAlign = ContentAlignment.MiddleLeft,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                Padding = new Padding(8 + level * 24, 4, 4, 4),
                ForeColor = Appearance.AccordionControl.BackColor.IsEmpty ? ForeColor : Color.White,
                BackColor = element != null && element == m_selected ? ControlPaint.Light(BackColor) : BackColor,
            };
            button.FlatAppearance.BorderSize = 0;
            if (element != null)
            {
                if (element.Appearance.Default.GetFont() is Font font)
                    button.Font = font;
                button.Image = element.ImageOptions.GetImage();
            }
            // Long captions wrap: the button is as high as its text needs beside the image.
            int textWidth = Math.Max(1, ClientSize.Width - button.Padding.Horizontal - (button.Image?.Width ?? 0) - 8);
            Size textSize = TextRenderer.MeasureText(text, button.Font, new Size(textWidth, 0), TextFormatFlags.WordBreak);
            button.Height = Math.Max(40, Math.Max(textSize.Height, button.Image?.Height ?? 0) + button.Padding.Vertical + 8);
            return button;
        }

        private void ElementClicked(AccordionControlElement element)
        {
            if (element.Style == ElementStyle.Group)
            {
                element.Expanded = !element.Expanded;
            }
            else if (AllowItemSelection)
            {
                m_selected = element;
            }
            element.OnClick();
            RequestRebuild();
        }

        public void BeginInit()
        {
            m_initLevel++;
        }

        public void EndInit()
        {
            m_initLevel--;
            RebuildButtons();
        }
    }

    /// <summary>A page of a NavigationFrame.</summary>
    public partial interface INavigationPage
    {
        string Caption { get; set; }
    }

    /// <summary>A page of a NavigationFrame (a Panel that fills the frame).</summary>
    public partial class NavigationPage : Panel, INavigationPage
    {
        public NavigationPage()
        {
            Dock = DockStyle.Fill;
        }

        public string Caption { get; set; }
    }

    public partial class NavigationPageCollection : Collection<INavigationPage>
    {
    }

    /// <summary>Shows one page at a time (a Panel whose pages are hidden but the selected one).</summary>
    public partial class NavigationFrame : Panel, ISupportInitialize
    {
        private INavigationPage m_selectedPage;

        public NavigationFrame()
        {
            Pages = new NavigationPageCollection();
        }

        public NavigationPageCollection Pages { get; }

        /// <summary>
        /// Stored but never read in this stub, where changing SelectedPage only swaps the pages'
        /// Visible flags, while DevExpress plays an animated transition between the pages when this
        /// is enabled.
        /// </summary>
        public DefaultBoolean AllowTransitionAnimation { get; set; }

        /// <summary>Puts the control on a new page at the end of Pages.</summary>
        public NavigationPage AddPage(Control control)
        {
            var page = new NavigationPage { Caption = control.Text, Visible = false };
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            Pages.Add(page);
            Controls.Add(page);
            return page;
        }

        public INavigationPage SelectedPage
        {
            get { return m_selectedPage; }
            set
            {
                if (m_selectedPage == value)
                    return;
                m_selectedPage = value;
                foreach (INavigationPage page in Pages)
                    ((Control)page).Visible = page == value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
