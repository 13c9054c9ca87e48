// Stand-in for DevExpress.XtraDiagram over Windows Forms and System.Drawing: items keep position, size, angle and z-order and draw themselves; the control shows the page and exports it to an image.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Diagram.Core;
using DevExpress.Utils;

namespace DevExpress.Utils.Drawing
{
    /// <summary>The graphics an event handler paints on.</summary>
    public partial class GraphicsCache
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public void Clear(Color color) => Graphics.Clear(color);

        public void FillRectangle(Color color, RectangleF rect)
        {
            using (var brush = new SolidBrush(color))
                Graphics.FillRectangle(brush, rect);
        }
    }
}

namespace DevExpress.XtraDiagram
{
    public enum DiagramExportFormat { BMP, GIF, JPEG, PNG, TIFF }

    /// <summary>Colours, font, text alignment and border width of a diagram item.</summary>
    public partial class DiagramAppearanceObject : AppearanceObject
    {
        private int m_borderSize = 1;

        public int BorderSize
        {
            get { return m_borderSize; }
            set { m_borderSize = value; OnChanged(); }
        }
    }

    /// <summary>
    /// An element of the diagram. Position and size are in diagram pixels (1/96 inch); Angle turns the item about
    /// its centre, in degrees clockwise.
    /// </summary>
    public partial class DiagramItem
    {
        private float m_x;
        private float m_y;
        private float m_width = 100f;
        private float m_height = 75f;
        private float m_angle;

        public DiagramItem()
        {
            Appearance = new DiagramAppearanceObject();
            Appearance.Changed += (s, e) => InvalidateDiagram();
        }

        [Browsable(false)]
        public DiagramAppearanceObject Appearance { get; }

        [Browsable(false)]
        public DiagramControl Diagram { get; internal set; }

        public float X
        {
            get { return m_x; }
            set { m_x = value; InvalidateDiagram(); }
        }

        public float Y
        {
            get { return m_y; }
            set { m_y = value; InvalidateDiagram(); }
        }

        public float Width
        {
            get { return m_width; }
            set { m_width = Math.Max(value, MinSize.Width); InvalidateDiagram(); }
        }

        public float Height
        {
            get { return m_height; }
            set { m_height = Math.Max(value, MinSize.Height); InvalidateDiagram(); }
        }

        public float Angle
        {
            get { return m_angle; }
            set { m_angle = value; InvalidateDiagram(); }
        }

        [Browsable(false)]
        public SizeF MinSize { get; set; }

        [Browsable(false)]
        public PointF Position
        {
            get { return new PointF(X, Y); }
            set { m_x = value.X; m_y = value.Y; InvalidateDiagram(); }
        }

        [Browsable(false)]
        public SizeF Size
        {
            get { return new SizeF(Width, Height); }
            set { m_width = value.Width; m_height = value.Height; InvalidateDiagram(); }
        }

        [Browsable(false)]
        public RectangleF Bounds => new RectangleF(X, Y, Width, Height);

        /// <summary>Asks the owning control to repaint.</summary>
        protected void InvalidateDiagram() => Diagram?.Invalidate();

        /// <summary>Draws the item at its position, size and angle.</summary>
        public void DrawTo(Graphics graphics)
        {
            var state = graphics.Save();
            graphics.TranslateTransform(X + Width / 2f, Y + Height / 2f);
            if (Angle != 0f)
                graphics.RotateTransform(Angle);
            graphics.TranslateTransform(-Width / 2f, -Height / 2f);
            DrawContent(graphics, new RectangleF(0, 0, Width, Height));
            graphics.Restore(state);
        }

        /// <summary>Draws the item's content into bounds (the item's own, unrotated coordinates).</summary>
        protected virtual void DrawContent(Graphics graphics, RectangleF bounds)
        {
            if (Appearance.BorderSize > 0 && !Appearance.BorderColor.IsEmpty && Appearance.BorderColor.A > 0)
            {
                using (var pen = new Pen(Appearance.BorderColor, Appearance.BorderSize))
                    graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
        }
    }

    /// <summary>An item drawn as a shape outline with text inside.</summary>
    public partial class DiagramShape : DiagramItem
    {
        private ShapeDescription m_shape = BasicShapes.Rectangle;
        private string m_content;

        public DiagramShape()
        {
            Appearance.BorderColor = Color.Black;
            Appearance.ForeColor = Color.Black;
        }

        public ShapeDescription Shape
        {
            get { return m_shape; }
            set { m_shape = value; InvalidateDiagram(); }
        }

        public string Content
        {
            get { return m_content; }
            set { m_content = value; InvalidateDiagram(); }
        }

        protected override void DrawContent(Graphics graphics, RectangleF bounds)
        {
            if (m_shape != null)
                m_shape.Draw(graphics, bounds, Appearance.BackColor, Appearance.BorderColor, Appearance.BorderSize);

            if (string.IsNullOrEmpty(m_content) || Appearance.ForeColor.IsEmpty || Appearance.ForeColor.A == 0)
                return;

            using (var brush = new SolidBrush(Appearance.ForeColor))
            using (var format = new StringFormat())
            {
                format.Alignment = ToStringAlignment(Appearance.TextOptions.HAlignment == HorzAlignment.Center, Appearance.TextOptions.HAlignment == HorzAlignment.Far);
                format.LineAlignment = ToStringAlignment(Appearance.TextOptions.VAlignment == VertAlignment.Center, Appearance.TextOptions.VAlignment == VertAlignment.Bottom);
                graphics.DrawString(m_content, Appearance.Font, brush, bounds, format);
            }
        }

        private static StringAlignment ToStringAlignment(bool center, bool far) =>
            center ? StringAlignment.Center : far ? StringAlignment.Far : StringAlignment.Near;
    }

    /// <summary>An item showing a picture stretched over its bounds.</summary>
    public partial class DiagramImage : DiagramItem
    {
        private Image m_image;

        public DiagramImage()
        {
            Appearance.BorderSize = 0;
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; InvalidateDiagram(); }
        }

        protected override void DrawContent(Graphics graphics, RectangleF bounds)
        {
            if (m_image != null)
            {
                var state = graphics.Save();
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
                graphics.DrawImage(m_image, bounds);
                graphics.Restore(state);
            }
            base.DrawContent(graphics, bounds);
        }
    }

    public partial class DiagramItemsChangedEventArgs : EventArgs
    {
        public DiagramItemsChangedEventArgs(ItemsChangedAction action, DiagramItem item)
        {
            Action = action;
            Item = item;
        }

        public ItemsChangedAction Action { get; }

        public DiagramItem Item { get; }
    }

    public partial class DiagramSelectionChangedEventArgs : EventArgs
    {
    }

    public partial class CustomDrawBackgroundEventArgs : EventArgs
    {
        public CustomDrawBackgroundEventArgs(Graphics graphics, RectangleF totalBounds)
        {
            GraphicsCache = new DevExpress.Utils.Drawing.GraphicsCache(graphics);
            TotalBounds = totalBounds;
        }

        public DevExpress.Utils.Drawing.GraphicsCache GraphicsCache { get; }

        public Graphics Graphics => GraphicsCache.Graphics;

        public RectangleF TotalBounds { get; }

        public bool Handled { get; set; }
    }

    /// <summary>The items of a diagram; their order is the z-order (the last is drawn on top).</summary>
    public partial class DiagramItemCollection : Collection<DiagramItem>
    {
        private readonly DiagramControl m_owner;

        internal DiagramItemCollection(DiagramControl owner)
        {
            m_owner = owner;
        }

        protected override void InsertItem(int index, DiagramItem item)
        {
            base.InsertItem(index, item);
            item.Diagram = m_owner;
            m_owner.OnItemsChanged(ItemsChangedAction.Added, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.Diagram = null;
            m_owner.OnItemsChanged(ItemsChangedAction.Removed, item);
        }

        protected override void SetItem(int index, DiagramItem item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }

        internal void Move(DiagramItem item, int newIndex)
        {
            var oldIndex = IndexOf(item);
            if (oldIndex < 0)
                return;
            Items.RemoveAt(oldIndex);
            Items.Insert(newIndex, item);
        }
    }

    public partial class DiagramOptionsView
    {
        private readonly DiagramControl m_owner;
        private SizeF m_pageSize = new SizeF(794f, 1123f);
        private float m_zoomFactor = 1f;

        internal DiagramOptionsView(DiagramControl owner)
        {
            m_owner = owner;
        }

        /// <summary>The page size in diagram pixels, the units of item positions (MeasureUnit names the rulers' unit).</summary>
        public SizeF PageSize
        {
            get { return m_pageSize; }
            set { m_pageSize = value; m_owner.Invalidate(); }
        }

        /// <summary>
        /// MeasureUnit, ShowRulers, ShowGrid, ShowMeasureUnit, GridSize, PaperKind, PageMargin and
        /// CanvasSizeMode are only stored in this stub and change nothing it draws, exports or
        /// does, whereas DevExpress uses them to show rulers and the grid and to lay out the page
        /// and canvas.
        /// </summary>
        public MeasureUnit MeasureUnit { get; set; } = MeasureUnits.Pixels;

        public bool ShowRulers { get; set; } = true;

        public bool ShowGrid { get; set; } = true;

        public bool ShowMeasureUnit { get; set; }

        public SizeF? GridSize { get; set; }

        public System.Drawing.Printing.PaperKind PaperKind { get; set; }

        public Padding PageMargin { get; set; }

        public CanvasSizeMode CanvasSizeMode { get; set; }

        public float ZoomFactor
        {
            get { return m_zoomFactor; }
            set { m_zoomFactor = value; m_owner.Invalidate(); }
        }
    }

    public partial class DiagramOptionsBehavior
    {
        /// <summary>
        /// Only stored in this stub, which has no shapes toolbox; in DevExpress it chooses which
        /// stencils the toolbox offers.
        /// </summary>
        public StencilCollection SelectedStencils { get; set; } = new StencilCollection();
    }

    public partial class DiagramOptionsExport
    {
        public PrintExportMode PrintExportMode { get; set; }

        /// <summary>Resolution of exported images, in dots per inch.</summary>
        public double ExportDPI { get; set; } = 96d;
    }

    /// <summary>
    /// Shows the page (white, PageSize) with its items in z-order, keeps a selection, and exports the page to an
    /// image at OptionsExport.ExportDPI.
    /// </summary>
    public partial class DiagramControl : Control, ISupportInitialize
    {
        private readonly List<DiagramItem> m_selectedItems = new List<DiagramItem>();
        private DiagramItem m_dragItem;
        private PointF m_dragStart;
        private PointF m_dragOrigin;

        public DiagramControl()
        {
            DoubleBuffered = true;
            BackColor = Color.Gray;
            Items = new DiagramItemCollection(this);
            OptionsView = new DiagramOptionsView(this);
            OptionsBehavior = new DiagramOptionsBehavior();
            OptionsExport = new DiagramOptionsExport();
        }

        public event EventHandler<DiagramItemsChangedEventArgs> ItemsChanged;

        public event EventHandler<DiagramSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<CustomDrawBackgroundEventArgs> CustomDrawBackground;

        [Browsable(false)]
        public DiagramItemCollection Items { get; }

        [Browsable(false)]
        public IList<DiagramItem> SelectedItems => m_selectedItems.AsReadOnly();

        public DiagramOptionsView OptionsView { get; }

        public DiagramOptionsBehavior OptionsBehavior { get; }

        public DiagramOptionsExport OptionsExport { get; }

        public void BeginInit() { }

        public void EndInit() { }

        internal void OnItemsChanged(ItemsChangedAction action, DiagramItem item)
        {
            if (action == ItemsChangedAction.Removed && m_selectedItems.Remove(item))
                SelectionChanged?.Invoke(this, new DiagramSelectionChangedEventArgs());
            ItemsChanged?.Invoke(this, new DiagramItemsChangedEventArgs(action, item));
            Invalidate();
        }

        public void SelectItem(DiagramItem item) => SelectItems(new[] { item });

        public void SelectItem(DiagramItem item, ModifySelectionMode mode) => SelectItems(new[] { item }, mode);

        public void SelectItems(IEnumerable<DiagramItem> items, ModifySelectionMode mode)
        {
            SelectItems(mode == ModifySelectionMode.AddToSelection ? m_selectedItems.Concat(items).ToList() : items);
        }

        public void SelectItems(IEnumerable<DiagramItem> items)
        {
            m_selectedItems.Clear();
            m_selectedItems.AddRange(items.Where(x => x != null && Items.Contains(x)).Distinct());
            SelectionChanged?.Invoke(this, new DiagramSelectionChangedEventArgs());
            Invalidate();
        }

        public void SelectAll() => SelectItems(Items.ToList());

        public void ClearSelection() => SelectItems(Enumerable.Empty<DiagramItem>());

        /// <summary>Moves the selected items to the top of the z-order, keeping their order among themselves.</summary>
        public void BringSelectedItemsToFront()
        {
            foreach (var item in Items.Where(m_selectedItems.Contains).ToList())
                Items.Move(item, Items.Count - 1);
            Invalidate();
        }

        /// <summary>Moves the selected items to the bottom of the z-order, keeping their order among themselves.</summary>
        public void SendSelectedItemsToBack()
        {
            var selected = Items.Where(m_selectedItems.Contains).ToList();
            for (int i = 0; i < selected.Count; i++)
                Items.Move(selected[i], i);
            Invalidate();
        }

        /// <summary>Converts a point of the control to diagram pixels.</summary>
        public PointF PointToDocument(PointF point)
        {
            var origin = PageOrigin();
            return new PointF((point.X - origin.X) / OptionsView.ZoomFactor, (point.Y - origin.Y) / OptionsView.ZoomFactor);
        }

        /// <summary>
        /// The page is always placed 20 pixels from the control's corner, and this stub has no
        /// scroll bars, unlike the DevExpress control, which scrolls the canvas.
        /// </summary>
        private PointF PageOrigin() => new PointF(20f, 20f);

        /// <summary>Draws the page: background (white unless CustomDrawBackground paints it), then every item in z-order.</summary>
        public void DrawPage(Graphics graphics)
        {
            var page = GetExportBounds();
            var args = new CustomDrawBackgroundEventArgs(graphics, page);
            graphics.Clear(Color.White);
            CustomDrawBackground?.Invoke(this, args);
            var state = graphics.Save();
            graphics.TranslateTransform(-page.X, -page.Y);
            foreach (var item in Items.ToList())
                item.DrawTo(graphics);
            graphics.Restore(state);
        }

        private RectangleF GetExportBounds()
        {
            if (OptionsExport.PrintExportMode == PrintExportMode.Content && Items.Count > 0)
            {
                float left = Items.Min(x => x.X), top = Items.Min(x => x.Y);
                float right = Items.Max(x => x.X + x.Width), bottom = Items.Max(x => x.Y + x.Height);
                return RectangleF.FromLTRB(left, top, right, bottom);
            }
            return new RectangleF(PointF.Empty, OptionsView.PageSize);
        }

        /// <summary>Renders the page to a new bitmap at the given resolution (OptionsExport.ExportDPI when null).</summary>
        public Bitmap ExportToBitmap(double? dpi = null)
        {
            var resolution = (float)(dpi ?? OptionsExport.ExportDPI);
            var bounds = GetExportBounds();
            int width = Math.Max(1, (int)Math.Round(bounds.Width * resolution / 96f));
            int height = Math.Max(1, (int)Math.Round(bounds.Height * resolution / 96f));
            var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(resolution, resolution);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.ScaleTransform(resolution / 96f, resolution / 96f);
                DrawPage(graphics);
            }
            return bitmap;
        }

        public void ExportDiagram(Stream stream, DiagramExportFormat exportFormat, double? dpi = null)
        {
            using (var bitmap = ExportToBitmap(dpi))
                bitmap.Save(stream, ToImageFormat(exportFormat));
        }

        /// <summary>Exports the page to a file whose extension names the format (PNG when unknown).</summary>
        public void ExportDiagram(string fileName)
        {
            using (var stream = File.Create(fileName))
                ExportDiagram(stream, FormatFromExtension(Path.GetExtension(fileName)));
        }

        private static DiagramExportFormat FormatFromExtension(string extension)
        {
            switch ((extension ?? string.Empty).ToLowerInvariant())
            {
                case ".bmp": return DiagramExportFormat.BMP;
                case ".gif": return DiagramExportFormat.GIF;
                case ".jpg":
                case ".jpeg": return DiagramExportFormat.JPEG;
                case ".tif":
                case ".tiff": return DiagramExportFormat.TIFF;
                default: return DiagramExportFormat.PNG;
            }
        }

        private static ImageFormat ToImageFormat(DiagramExportFormat format)
        {
            switch (format)
            {
                case DiagramExportFormat.BMP: return ImageFormat.Bmp;
                case DiagramExportFormat.GIF: return ImageFormat.Gif;
                case DiagramExportFormat.JPEG: return ImageFormat.Jpeg;
                case DiagramExportFormat.TIFF: return ImageFormat.Tiff;
                default: return ImageFormat.Png;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var graphics = e.Graphics;
            graphics.Clear(BackColor);
            var origin = PageOrigin();
            var zoom = OptionsView.ZoomFactor;
            var page = OptionsView.PageSize;
            var state = graphics.Save();
            graphics.TranslateTransform(origin.X, origin.Y);
            graphics.ScaleTransform(zoom, zoom);
            graphics.SetClip(new RectangleF(PointF.Empty, page));
            DrawPage(graphics);
            graphics.ResetClip();
            using (var pen = new Pen(Color.DodgerBlue, 1f / zoom) { DashStyle = DashStyle.Dash })
            {
                foreach (var item in m_selectedItems)
                    graphics.DrawRectangle(pen, item.X, item.Y, item.Width, item.Height);
            }
            graphics.Restore(state);
        }

        /// <summary>A click selects the topmost item under the mouse; dragging moves it.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Mouse handling in this stub covers only selecting the topmost item and dragging it;
            // DevExpress also resizes and rotates items by their handles, extends the selection
            // with modifier keys or a selection frame, and edits shape text in place.
            base.OnMouseDown(e);
            Focus();
            var point = PointToDocument(e.Location);
            m_dragItem = Items.LastOrDefault(x => x.Bounds.Contains(point));
            if (m_dragItem == null)
            {
                ClearSelection();
                return;
            }
            if (!m_selectedItems.Contains(m_dragItem))
                SelectItem(m_dragItem);
            m_dragStart = point;
            m_dragOrigin = m_dragItem.Position;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_dragItem == null || e.Button != MouseButtons.Left)
                return;
            var point = PointToDocument(e.Location);
            // Only the item under the mouse moves, even when more items are selected, whereas
            // DevExpress moves the whole selection together.
            m_dragItem.X = m_dragOrigin.X + point.X - m_dragStart.X;
            m_dragItem.Y = m_dragOrigin.Y + point.Y - m_dragStart.Y;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_dragItem = null;
        }
    }
}
