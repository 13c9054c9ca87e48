// Stand-in for DevExpress over Windows Forms: DevExpress.XtraLayout (a panel that keeps the designer's layout, stretches it with the panel, and draws item captions and group frames).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    /// <summary>An element of a layout: an item holding a control, an empty space or a group.</summary>
    public abstract partial class BaseLayoutItem : Component, ISupportInitialize
    {
        private bool m_enabled = true;

        public string Name { get; set; }

        public string Text { get; set; } = string.Empty;

        public string CustomizationFormText { get; set; }

        public bool TextVisible { get; set; } = true;

        public Size TextSize { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public Size MinSize { get; set; }

        public Size MaxSize { get; set; }

        public SizeConstraintsType SizeConstraintsType { get; set; }

        public int BestFitWeight { get; set; } = 100;

        public bool AllowHotTrack { get; set; }

        public bool ShowInCustomizationForm { get; set; } = true;

        internal LayoutControlGroup Parent { get; set; }

        /// <summary>Disabling an item disables its control (a group: the controls of all its items).</summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; ApplyEnabled(m_enabled && (Parent == null || Parent.EnabledInTree)); }
        }

        internal bool EnabledInTree
        {
            get { return m_enabled && (Parent == null || Parent.EnabledInTree); }
        }

        internal abstract void ApplyEnabled(bool enabled);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>An item that places one control, with its caption (Text) drawn on the left.</summary>
    public partial class LayoutControlItem : BaseLayoutItem
    {
        private Control m_control;

        public Control Control
        {
            get { return m_control; }
            set { m_control = value; ApplyEnabled(EnabledInTree); }
        }

        public VertAlignment ContentVertAlignment { get; set; }

        internal override void ApplyEnabled(bool enabled)
        {
            if (m_control != null)
                m_control.Enabled = enabled;
        }
    }

    /// <summary>Free space in a layout.</summary>
    public partial class EmptySpaceItem : BaseLayoutItem
    {
        internal override void ApplyEnabled(bool enabled)
        {
        }
    }

    public partial class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup m_owner;

        internal LayoutGroupItemCollection(LayoutControlGroup owner)
        {
            m_owner = owner;
        }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (BaseLayoutItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            base.InsertItem(index, item);
            item.Parent = m_owner;
            item.ApplyEnabled(item.EnabledInTree);
        }
    }

    /// <summary>A group of items; with GroupBordersVisible it gets a frame with its Text as caption.</summary>
    public partial class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            Items = new LayoutGroupItemCollection(this);
            CaptionImageOptions = new ImageOptions();
        }

        public LayoutGroupItemCollection Items { get; }

        public bool GroupBordersVisible { get; set; } = true;

        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }

        public ImageOptions CaptionImageOptions { get; }

        public DevExpress.XtraLayout.Utils.Padding Padding { get; set; }

        internal override void ApplyEnabled(bool enabled)
        {
            foreach (BaseLayoutItem item in Items)
                item.ApplyEnabled(enabled && item.Enabled);
        }

        internal IEnumerable<BaseLayoutItem> AllItems()
        {
            foreach (BaseLayoutItem item in Items)
            {
                yield return item;
                if (item is LayoutControlGroup group)
                    foreach (BaseLayoutItem child in group.AllItems())
                        yield return child;
            }
        }
    }

    public partial class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    /// <summary>
    /// Hosts the controls of its items where the designer put them. When it is resized, it stretches them across and
    /// shares the change in height among the controls that can grow (grids, lists, memos, panels) in proportion to
    /// their heights; controls below them move. It draws each item's caption left of its control and a frame for
    /// each bordered group. A layout saved scrolled starts at the top of its content; content taller than the panel
    /// scrolls.
    /// </summary>
    public partial class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private const int CaptionSpacing = 5;
        private readonly Dictionary<Control, Rectangle> m_designBounds = new Dictionary<Control, Rectangle>();
        private Size m_designSize;
        private Size m_arrangedFor;
        private double m_stretch = 1;
        private int m_initLevel;

        public LayoutControl()
        {
            Root = new LayoutControlGroup { GroupBordersVisible = false, TextVisible = false };
            OptionsCustomizationForm = new OptionsCustomizationForm();
            DoubleBuffered = true;
        }

        public LayoutControlGroup Root { get; set; }

        public bool AllowCustomization { get; set; }

        public OptionsCustomizationForm OptionsCustomizationForm { get; }

        public void BeginInit()
        {
            m_initLevel++;
        }

        public void EndInit()
        {
            if (--m_initLevel == 0)
                TakeDesign();
        }

        /// <summary>Remembers the designer's bounds of the controls and the size they were laid out for.</summary>
        private void TakeDesign()
        {
            m_designBounds.Clear();
            foreach (Control c in Controls)
                m_designBounds[c] = c.Bounds;
            m_designSize = Root != null && !Root.Size.IsEmpty ? Root.Size : Size;
            m_arrangedFor = Size.Empty;
            PerformLayout();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (m_initLevel == 0 && !m_designSize.IsEmpty && !m_designBounds.ContainsKey(e.Control))
                m_designBounds[e.Control] = e.Control.Bounds;
        }

        /// <summary>Form auto-scaling scales the controls; the remembered layout scales with them.</summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            foreach (Control c in new List<Control>(m_designBounds.Keys))
            {
                Rectangle r = m_designBounds[c];
                m_designBounds[c] = Rectangle.Round(new RectangleF(r.X * factor.Width, r.Y * factor.Height, r.Width * factor.Width, r.Height * factor.Height));
            }
            m_designSize = Size.Round(new SizeF(m_designSize.Width * factor.Width, m_designSize.Height * factor.Height));
            if (Root != null)
                foreach (BaseLayoutItem item in Root.AllItems())
                    item.TextSize = Size.Round(new SizeF(item.TextSize.Width * factor.Width, item.TextSize.Height * factor.Height));
            m_arrangedFor = Size.Empty;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (m_initLevel == 0 && Size != m_arrangedFor)
            {
                m_arrangedFor = Size;
                // Content taller than the panel scrolls: it is laid out again beside the scroll bar.
                if (ArrangeControls(ClientSize.Width))
                    ArrangeControls(ClientSize.Width - SystemInformation.VerticalScrollBarWidth);
                Invalidate();
            }
        }

        private static bool CanGrowVertically(Control c)
        {
            if (c is TextBoxBase tb)
                return tb.Multiline;
            return !(c is ComboBox || c is UpDownBase || c is ButtonBase || c is Label || c is ProgressBar || c is DateTimePicker);
        }

        private bool ArrangeControls(int width)
        {
            if (m_designSize.Width <= 0 || m_designSize.Height <= 0 || m_designBounds.Count == 0)
                return false;
            // Captions stretch across with the controls.
            double sx = m_stretch = (double)width / m_designSize.Width;
            int dy = Height - m_designSize.Height;

            // Like the layout's items, the heights spanned by controls that can grow stretch or shrink in proportion to
            // take the change in height; the other heights stay, so what lies below moves.
            var spans = new List<Rectangle>();
            foreach (KeyValuePair<Control, Rectangle> kv in m_designBounds.Where(x => CanGrowVertically(x.Key)).OrderBy(x => x.Value.Top))
            {
                if (spans.Count > 0 && kv.Value.Top <= spans[spans.Count - 1].Bottom)
                    spans[spans.Count - 1] = Rectangle.Union(spans[spans.Count - 1], kv.Value);
                else
                    spans.Add(kv.Value);
            }
            int spanned = spans.Sum(x => x.Height);
            double k = spanned > 0 ? Math.Max(0, (double)(spanned + dy) / spanned) : 1;
            int Map(int y) => y + (int)Math.Round((k - 1) * spans.Sum(x => Math.Max(0, Math.Min(y, x.Bottom) - x.Top)));

            SuspendLayout();
            foreach (KeyValuePair<Control, Rectangle> kv in m_designBounds)
            {
                Control c = kv.Key;
                if (c.Parent != this || c.Dock != DockStyle.None)
                    continue;
                Rectangle r = kv.Value;
                int left = (int)Math.Round(r.Left * sx);
                int right = (int)Math.Round(r.Right * sx);
                int top = Map(r.Top);
                int height = CanGrowVertically(c) ? Math.Max(Math.Min(20, r.Height), Map(r.Bottom) - top) : r.Height;
                c.SetBounds(left, top, Math.Max(0, right - left), height);
            }

            // A layout saved scrolled has controls above the top: the scroll comes out, so that the content starts as far
            // from the top as from the left; content taller than the panel scrolls.
            Rectangle content = ContentBounds();
            int margin = Math.Max(0, content.Left);
            int shift = content.Top < 0 ? margin - content.Top : 0;
            foreach (Control c in m_designBounds.Keys)
                if (c.Parent == this && c.Dock == DockStyle.None)
                    c.Top += shift + AutoScrollPosition.Y;
            AutoScrollMinSize = new Size(0, content.Bottom + shift > ClientSize.Height ? content.Bottom + shift + margin : 0);
            ResumeLayout(false);
            return AutoScrollMinSize.Height > 0;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Root == null)
                return;
            using (var pen = new Pen(SystemColors.ControlDark))
            using (var brush = new SolidBrush(ForeColor))
            {
                foreach (BaseLayoutItem item in Root.AllItems())
                {
                    if (item is LayoutControlGroup group && group.GroupBordersVisible)
                        DrawGroup(e.Graphics, group, pen);
                    else if (item is LayoutControlItem ci)
                        DrawCaption(e.Graphics, ci);
                }
            }
        }

        private void DrawCaption(Graphics g, LayoutControlItem item)
        {
            Control c = item.Control;
            if (c == null || c.Parent != this || !c.Visible || !item.TextVisible || string.IsNullOrEmpty(item.Text))
                return;
            int width = item.TextSize.Width > 0 ? (int)(item.TextSize.Width * m_stretch) : TextRenderer.MeasureText(item.Text, Font).Width;
            var rect = new Rectangle(c.Left - width - CaptionSpacing, c.Top, width, Math.Min(c.Height, Font.Height + 8));
            TextRenderer.DrawText(g, item.Text, Font, rect, c.Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>The bounds of an item's control with its caption; empty when its control is not here (or hidden and shownOnly).</summary>
        private Rectangle ItemBounds(BaseLayoutItem item, bool shownOnly)
        {
            if (!(item is LayoutControlItem ci) || ci.Control == null || ci.Control.Parent != this || (shownOnly && !ci.Control.Visible))
                return Rectangle.Empty;
            Rectangle r = ci.Control.Bounds;
            if (ci.TextVisible && !string.IsNullOrEmpty(ci.Text))
                r = Rectangle.FromLTRB(r.Left - (int)(ci.TextSize.Width * m_stretch) - CaptionSpacing, r.Top, r.Right, r.Bottom);
            return r;
        }

        /// <summary>The frame of a group around its items, with room for its caption on top.</summary>
        private Rectangle GroupFrame(LayoutControlGroup group, bool shownOnly)
        {
            Rectangle bounds = Rectangle.Empty;
            foreach (BaseLayoutItem item in group.AllItems())
            {
                Rectangle r = ItemBounds(item, shownOnly);
                if (!r.IsEmpty)
                    bounds = bounds.IsEmpty ? r : Rectangle.Union(bounds, r);
            }
            return bounds.IsEmpty ? bounds : Rectangle.FromLTRB(bounds.Left - 8, bounds.Top - Font.Height - 12, bounds.Right + 8, bounds.Bottom + 8);
        }

        /// <summary>What the layout shows: the items with their captions and the frames of bordered groups.</summary>
        private Rectangle ContentBounds()
        {
            Rectangle content = Rectangle.Empty;
            foreach (BaseLayoutItem item in Root != null ? Root.AllItems() : new BaseLayoutItem[0])
            {
                Rectangle r = item is LayoutControlGroup group && group.GroupBordersVisible ? GroupFrame(group, false) : ItemBounds(item, false);
                if (!r.IsEmpty)
                    content = content.IsEmpty ? r : Rectangle.Union(content, r);
            }
            return content;
        }

        private void DrawGroup(Graphics g, LayoutControlGroup group, Pen pen)
        {
            Rectangle frame = GroupFrame(group, true);
            if (frame.IsEmpty)
                return;
            int captionHeight = Font.Height + 8;
            g.DrawRectangle(pen, frame);
            var caption = new Rectangle(frame.Left + 1, frame.Top + 1, frame.Width - 2, captionHeight);
            using (var back = new SolidBrush(SystemColors.ControlLight))
                g.FillRectangle(back, caption);
            TextRenderer.DrawText(g, group.Text, new Font(Font, FontStyle.Bold), new Rectangle(caption.Left + 6, caption.Top, caption.Width - 6, caption.Height),
                ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>Padding of a layout group.</summary>
    public partial struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}
