// Stand-in for DevExpress over Windows Forms: DevExpress.XtraBars (bar manager, bars, items and popup menus on System.Windows.Forms.ToolStrip and ContextMenuStrip).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    [Flags]
    public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }

    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph, CaptionInMenu }

    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }

    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public enum CheckBoxVisibility { None, BeforeText, AfterText }

    public partial class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        public BarItemLink Link { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public partial class BarItemImageOptions : ImageOptions
    {
    }

    /// <summary>
    /// A command of bars and menus. Each place that shows it gets its own ToolStripItem; changes of caption,
    /// image, Enabled and Visibility reach all of them.
    /// </summary>
    public partial class BarItem : Component
    {
        private readonly List<ToolStripItem> m_views = new List<ToolStripItem>();
        private string m_caption = string.Empty;
        private bool m_enabled = true;
        private BarItemVisibility m_visibility;

        public BarItem()
        {
            ImageOptions.Changed += (s, e) => Update();
        }

        public event ItemClickEventHandler ItemClick;

        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

        public string Name { get; set; }

        public int Id { get; set; }

        public BarManager Manager { get; set; }

        public BarItemPaintStyle PaintStyle { get; set; }

        public BorderStyles Border { get; set; }

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value ?? string.Empty; Update(); }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; Update(); }
        }

        public BarItemVisibility Visibility
        {
            get { return m_visibility; }
            set { m_visibility = value; Update(); }
        }

        /// <summary>Shows the item again in every place (after its data changed).</summary>
        public virtual void Refresh()
        {
            Update();
        }

        internal void OnClick(BarItemLink link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }

        /// <summary>Makes the ToolStripItem that shows this item in a bar or menu.</summary>
        internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = CreateToolStripItem(link, inMenu);
            view.Tag = link;
            m_views.Add(view);
            view.Disposed += (s, e) => m_views.Remove(view);
            UpdateView(view);
            return view;
        }

        protected virtual ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            view.Click += (s, e) => OnClick(link);
            return view;
        }

        private void Update()
        {
            foreach (ToolStripItem view in m_views.ToArray())
                UpdateView(view);
        }

        protected virtual void UpdateView(ToolStripItem view)
        {
            var link = view.Tag as BarItemLink;
            view.Text = m_caption;
            view.Enabled = m_enabled;
            // Only Never hides a view here, so OnlyInCustomizing counts as visible, while
            // DevExpress hides such items unless the bars are being customized.
            view.Visible = m_visibility != BarItemVisibility.Never && (link == null || link.Visible);
            if (view is ToolStripControlHost)
                return;
            Image image = ImageOptions.GetImage();
            view.Image = image;
            bool inMenu = view is ToolStripMenuItem;
            if (image == null || inMenu || PaintStyle == BarItemPaintStyle.CaptionGlyph || PaintStyle == BarItemPaintStyle.Caption)
                view.DisplayStyle = image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            else
                view.DisplayStyle = ToolStripItemDisplayStyle.Image;
            view.ToolTipText = m_caption;
        }

        internal void UpdateLinkView(BarItemLink link)
        {
            foreach (ToolStripItem view in m_views.ToArray())
                if (view.Tag == link)
                    UpdateView(view);
        }
    }

    /// <summary>A button; with ButtonStyle DropDown its arrow opens DropDownControl.</summary>
    public partial class BarButtonItem : BarItem
    {
        public BarButtonStyle ButtonStyle { get; set; }

        public PopupMenu DropDownControl { get; set; }

        protected override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            // Check and CheckDropDown styles are shown as plain buttons that never stay pressed,
            // unlike DevExpress, where a Check button switches its Down state on each click.
            if (ButtonStyle != BarButtonStyle.DropDown || DropDownControl == null || inMenu)
                return base.CreateToolStripItem(link, inMenu);
            var split = new ToolStripSplitButton();
            split.ButtonClick += (s, e) => OnClick(link);
            split.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripItem old in split.DropDownItems.Cast<ToolStripItem>().ToArray())
                    old.Dispose();
                split.DropDownItems.Clear();
                split.DropDownItems.AddRange(DropDownControl.CreateMenuItems());
            };
            split.DropDownItems.Add(new ToolStripMenuItem());
            return split;
        }
    }

    /// <summary>A button that stays pressed (a checked ToolStripButton or menu item).</summary>
    public partial class BarCheckItem : BarItem
    {
        private bool m_checked;

        public event ItemClickEventHandler CheckedChanged;

        public CheckBoxVisibility CheckBoxVisibility { get; set; }

        public bool Checked
        {
            get { return m_checked; }
            set
            {
                if (m_checked == value)
                    return;
                m_checked = value;
                Refresh();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        protected override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            view.Click += (s, e) =>
            {
                Checked = !Checked;
                OnClick(link);
            };
            return view;
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton b)
                b.Checked = m_checked;
            else if (view is ToolStripMenuItem m)
                m.Checked = m_checked;
        }
    }

    /// <summary>
    /// An editor in a bar, made from the repository item Edit (a combo box, a look-up list with its glyph buttons,
    /// or a text box). EditValue is shared by all its editors; EditValueChanged fires when it changes.
    /// </summary>
    public partial class BarEditItem : BarItem
    {
        private readonly List<Control> m_editors = new List<Control>();
        private object m_editValue;
        private bool m_updating;

        public event EventHandler EditValueChanged;

        public RepositoryItem Edit { get; set; }

        public int EditWidth { get; set; } = 100;

        public object EditValue
        {
            get { return m_editValue; }
            set
            {
                if (Equals(m_editValue, value))
                    return;
                m_editValue = value;
                ShowValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override void Refresh()
        {
            foreach (Control editor in m_editors)
                if (editor is BarLookUpBox box)
                    box.Rebind();
            ShowValue();
            base.Refresh();
        }

        private void ShowValue()
        {
            m_updating = true;
            try
            {
                foreach (Control editor in m_editors)
                {
                    if (editor is ComboBoxEdit combo)
                        combo.EditValue = m_editValue;
                    else if (editor is BarLookUpBox box)
                        box.Value = m_editValue;
                    else if (editor is TextEdit text)
                        text.EditValue = m_editValue;
                }
            }
            finally
            {
                m_updating = false;
            }
        }

        private void EditorValueChanged(object value)
        {
            if (!m_updating)
                EditValue = value;
        }

        protected override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            Control editor;
            if (Edit is RepositoryItemComboBox comboProperties)
            {
                var combo = new ComboBoxEdit(comboProperties);
                combo.EditValueChanged += (s, e) => EditorValueChanged(combo.EditValue);
                editor = combo;
            }
            else if (Edit is RepositoryItemLookUpEditBase lookUpProperties)
            {
                var box = new BarLookUpBox(lookUpProperties);
                box.SelectedIndexChanged += (s, e) => EditorValueChanged(box.Value);
                editor = box;
            }
            else
            {
                // Any other repository item, such as a spin or check edit, becomes a plain text
                // box here, while DevExpress builds an editor of that item's own kind.
                var text = new TextEdit();
                text.EditValueChanged += (s, e) => EditorValueChanged(text.EditValue);
                editor = text;
            }
            editor.Width = EditWidth;
            m_editors.Add(editor);
            editor.Disposed += (s, e) => m_editors.Remove(editor);
            var host = new ToolStripControlHost(editor) { AutoSize = false, Width = EditWidth };
            ShowValue();
            return host;
        }

        /// <summary>The glyph buttons of the edit (Add, Edit, ...) shown after the editor.</summary>
        internal IEnumerable<ToolStripItem> CreateButtonViews()
        {
            // Glyph buttons become separate toolbar buttons placed after the editor, and buttons
            // of other kinds (Ellipsis, Combo and so on) are left out, unlike DevExpress, which
            // draws every visible button inside the editor.
            var buttonEdit = Edit as RepositoryItemButtonEdit;
            if (buttonEdit == null)
                yield break;
            foreach (EditorButton button in buttonEdit.Buttons)
            {
                if (button.Kind != ButtonPredefines.Glyph || !button.Visible)
                    continue;
                EditorButton b = button;
                Image image = b.ImageOptions.GetImage();
                var view = new ToolStripButton(b.Caption, image)
                {
                    DisplayStyle = image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text,
                    ToolTipText = b.Caption,
                    Enabled = b.Enabled,
                };
                view.Click += (s, e) => b.PerformClick();
                yield return view;
            }
        }
    }

    /// <summary>The drop-down list of a look-up bar editor: the rows of DataSource shown by DisplayMember.</summary>
    internal partial class BarLookUpBox : ComboBox
    {
        private readonly RepositoryItemLookUpEditBase m_properties;

        public BarLookUpBox(RepositoryItemLookUpEditBase properties)
        {
            m_properties = properties;
            DropDownStyle = ComboBoxStyle.DropDownList;
            properties.Changed += (s, e) => Rebind();
            Rebind();
        }

        public object Value
        {
            get { return string.IsNullOrEmpty(m_properties.ValueMember) ? SelectedItem : SelectedValue; }
            set
            {
                if (value == null)
                    SelectedIndex = -1;
                else if (string.IsNullOrEmpty(m_properties.ValueMember))
                    SelectedItem = value;
                else
                    SelectedValue = value;
            }
        }

        public void Rebind()
        {
            object value = Value;
            DataSource = null;
            Items.Clear();
            if (m_properties.DataSource is IEnumerable list)
            {
                foreach (object item in list)
                    Items.Add(item);
            }
            DisplayMember = m_properties.DisplayMember ?? string.Empty;
            if (value != null)
                Value = value;
        }
    }

    /// <summary>A place where an item is shown (a bar or a popup menu).</summary>
    public partial class BarItemLink
    {
        private bool m_visible = true;

        internal BarItemLink(BarItem item, bool beginGroup, int width)
        {
            Item = item;
            BeginGroup = beginGroup;
            Width = width;
        }

        public BarItem Item { get; }

        internal bool BeginGroup { get; }

        internal int Width { get; }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; Item.UpdateLinkView(this); }
        }
    }

    public partial class BarItemLinkCollection : ReadOnlyCollection<BarItemLink>
    {
        internal BarItemLinkCollection()
            : base(new List<BarItemLink>())
        {
        }

        internal void AddLink(BarItemLink link)
        {
            Items.Add(link);
        }
    }

    /// <summary>How the designer lists the links of a bar or menu; each one becomes a link in ItemLinks.</summary>
    public partial class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool mostRecentlyUsed, int width)
        {
            // The caption and the most-recently-used flag are dropped here, so a link with
            // BarLinkUserDefines.Caption still shows the item's own caption, unlike DevExpress,
            // where the link shows its own caption.
            Item = item;
            BeginGroup = beginGroup;
            Visible = visible;
            if ((userDefine & BarLinkUserDefines.Width) != 0)
                Width = width;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; }

        public bool Visible { get; } = true;

        public int Width { get; }
    }

    public partial class LinksInfo : Collection<LinkPersistInfo>
    {
        private readonly BarItemLinkCollection m_links;

        internal LinksInfo(BarItemLinkCollection links)
        {
            m_links = links;
        }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
                Add(info);
        }

        protected override void InsertItem(int index, LinkPersistInfo item)
        {
            base.InsertItem(index, item);
            m_links.AddLink(new BarItemLink(item.Item, item.BeginGroup, item.Width) { Visible = item.Visible });
        }
    }

    public partial class BarOptions
    {
        public bool UseWholeRow { get; set; }
        public bool MultiLine { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
    }

    /// <summary>A bar: a ToolStrip in the dock control of its DockStyle, made when the manager ends its initialization.</summary>
    public partial class Bar
    {
        public Bar()
        {
            ItemLinks = new BarItemLinkCollection();
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public string BarName { get; set; }

        public string Text { get; set; }

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle { get; set; }

        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;

        public BarOptions OptionsBar { get; } = new BarOptions();

        public LinksInfo LinksPersistInfo { get; }

        public BarItemLinkCollection ItemLinks { get; }

        public BarManager Manager { get; internal set; }

        internal ToolStrip CreateToolStrip()
        {
            var strip = new ToolStrip
            {
                Dock = System.Windows.Forms.DockStyle.Top,
                GripStyle = OptionsBar.DrawDragBorder ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden,
                Text = Text,
            };
            if (OptionsBar.MultiLine)
                strip.LayoutStyle = ToolStripLayoutStyle.Flow;
            foreach (BarItemLink link in ItemLinks)
            {
                if (link.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                ToolStripItem view = link.Item.CreateView(link, false);
                if (link.Width > 0)
                {
                    view.AutoSize = false;
                    view.Width = link.Width;
                }
                strip.Items.Add(view);
                if (link.Item is BarEditItem editItem)
                    strip.Items.AddRange(editItem.CreateButtonViews().ToArray());
            }
            return strip;
        }
    }

    public partial class Bars : Collection<Bar>
    {
        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars)
                Add(bar);
        }
    }

    public partial class BarItems : Collection<BarItem>
    {
        private readonly BarManager m_manager;

        internal BarItems(BarManager manager)
        {
            m_manager = manager;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            item.Manager = m_manager;
        }
    }

    /// <summary>A side of the form where bars dock (a Panel that takes the height of its bars).</summary>
    public partial class BarDockControl : Panel
    {
        public BarManager Manager { get; set; }

        internal void ShowBars(IEnumerable<Bar> bars)
        {
            SuspendLayout();
            Controls.Clear();
            // DockCol is not used, so every bar gets its own row, and each Top-docked ToolStrip
            // fills the full width whatever UseWholeRow says. DevExpress instead places bars that
            // share a DockRow side by side.
            int height = 0;
            // Dock=Top stacks the last added control on top, so the rows go in reverse order.
            foreach (Bar bar in bars.OrderByDescending(b => b.DockRow))
            {
                ToolStrip strip = bar.CreateToolStrip();
                if (bar.ItemLinks.Count == 0)
                    continue;
                Controls.Add(strip);
                height += strip.PreferredSize.Height;
            }
            Height = height;
            ResumeLayout(true);
        }
    }

    /// <summary>Builds the bars into the dock controls and shows popup menus as context menus of controls.</summary>
    public partial class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
            Items = new BarItems(this);
        }

        public BarManager(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public Bars Bars { get; } = new Bars();

        public Collection<BarDockControl> DockControls { get; } = new Collection<BarDockControl>();

        public BarItems Items { get; }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public Control Form { get; set; }

        public Bar MainMenu { get; set; }

        public Bar StatusBar { get; set; }

        public int MaxItemId { get; set; }

        /// <summary>
        /// No customization is offered in this stub whatever this and AllowQuickCustomization say,
        /// unlike DevExpress, where they enable its customization menu and form.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;

        /// <summary>Shows the popup menu when the control is right-clicked.</summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            // Each call adds another MouseUp handler, and a null menu does not unbind the control,
            // unlike DevExpress, where a later call replaces the menu and null removes it.
            control.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    menu.ShowPopup(control.PointToScreen(e.Location));
            };
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (Bar bar in Bars)
                bar.Manager = this;
            foreach (BarDockControl dock in DockControls)
            {
                BarDockStyle side = dock.Dock == DockStyle.Top ? BarDockStyle.Top
                    : dock.Dock == DockStyle.Bottom ? BarDockStyle.Bottom
                    : dock.Dock == DockStyle.Left ? BarDockStyle.Left : BarDockStyle.Right;
                List<Bar> bars = Bars.Where(b => b.DockStyle == side).ToList();
                // Only Top and Bottom dock controls get bars here, so bars docked Left, Right,
                // Floating or Standalone are never shown. Bars are also built only once, so Bars
                // changed after EndInit stay unseen, unlike DevExpress, which shows all docked
                // bars and keeps them current.
                if (side == BarDockStyle.Top || side == BarDockStyle.Bottom)
                    dock.ShowBars(bars);
            }
        }
    }

    /// <summary>A popup menu (a ContextMenuStrip made of its visible links each time it opens).</summary>
    public partial class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection();
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public PopupMenu(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public event CancelEventHandler BeforePopup;

        public string Name { get; set; }

        public BarManager Manager { get; set; }

        public LinksInfo LinksPersistInfo { get; }

        public BarItemLinkCollection ItemLinks { get; }

        internal ToolStripItem[] CreateMenuItems()
        {
            var items = new List<ToolStripItem>();
            foreach (BarItemLink link in ItemLinks)
            {
                if (link.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                items.Add(link.Item.CreateView(link, true));
            }
            return items.ToArray();
        }

        internal void ShowPopup(Point screenPoint)
        {
            var args = new CancelEventArgs();
            BeforePopup?.Invoke(this, args);
            if (args.Cancel)
                return;
            var menu = new ContextMenuStrip();
            menu.Items.AddRange(CreateMenuItems());
            menu.Closed += (s, e) => menu.BeginInvoke(new Action(menu.Dispose));
            menu.Show(screenPoint);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraBars.Tabbed
{
    // Imported by the parts; no type of it is used.
    internal static partial class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraBars.Helpers
{
    // Imported by the parts; no type of it is used.
    internal static partial class NamespaceMarker
    {
    }
}
