// Stand-in for DevExpress over Windows Forms: DevExpress.Utils (appearance, alignment, shortcuts, tooltips, SVG images).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum ToolTipAnchor { Default, Object, Cursor }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    /// <summary>Which appearance values are in force.</summary>
    public partial class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    /// <summary>Text alignment of an appearance.</summary>
    public partial class TextOptions
    {
        private HorzAlignment m_hAlignment;
        private VertAlignment m_vAlignment;

        internal event EventHandler Changed;

        public HorzAlignment HAlignment
        {
            get { return m_hAlignment; }
            set { m_hAlignment = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public VertAlignment VAlignment
        {
            get { return m_vAlignment; }
            set { m_vAlignment = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>The Windows Forms alignment that matches HAlignment/VAlignment.</summary>
        internal ContentAlignment ToContentAlignment()
        {
            int col = m_hAlignment == HorzAlignment.Center ? 1 : m_hAlignment == HorzAlignment.Far ? 2 : 0;
            int row = m_vAlignment == VertAlignment.Center ? 1 : m_vAlignment == VertAlignment.Bottom ? 2 : 0;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    /// <summary>
    /// Font and colours of a control or of a part of it. Setting a value marks it as used (as the designer code
    /// expects) and raises Changed, so the owner applies it to its Windows Forms control.
    /// </summary>
    public partial class AppearanceObject : IDisposable
    {
        private Font m_font;
        private Color m_foreColor = Color.Empty;
        private Color m_backColor = Color.Empty;
        private Color m_borderColor = Color.Empty;
        private Image m_image;
        private FontStyle m_fontStyleDelta;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions();
            TextOptions.Changed += (s, e) => { Options.UseTextOptions = true; OnChanged(); };
        }

        public event EventHandler Changed;

        public AppearanceOptions Options { get; }

        public TextOptions TextOptions { get; }

        public Font Font
        {
            get { return m_font ?? Control.DefaultFont; }
            set { m_font = value; Options.UseFont = value != null; OnChanged(); }
        }

        public FontStyle FontStyleDelta
        {
            get { return m_fontStyleDelta; }
            set { m_fontStyleDelta = value; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return m_foreColor; }
            set { m_foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); }
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; Options.UseImage = value != null; OnChanged(); }
        }

        /// <summary>The font to draw with: the set font with FontStyleDelta added, or null when none is set.</summary>
        internal Font GetFont()
        {
            if (m_font == null && m_fontStyleDelta == FontStyle.Regular)
                return null;
            Font f = Font;
            return m_fontStyleDelta == FontStyle.Regular ? f : new Font(f, f.Style | m_fontStyleDelta);
        }

        /// <summary>Applies the used values to a Windows Forms control.</summary>
        internal void ApplyTo(Control control)
        {
            Font f = GetFont();
            if (f != null && Options.UseFont)
                control.Font = f;
            if (!m_foreColor.IsEmpty && Options.UseForeColor)
                control.ForeColor = m_foreColor;
            if (!m_backColor.IsEmpty && Options.UseBackColor)
                control.BackColor = m_backColor;
        }

        /// <summary>Keeps the control in step with this appearance from now on.</summary>
        internal void Attach(Control control)
        {
            Changed += (s, e) => ApplyTo(control);
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>An appearance that designer code creates for editor buttons.</summary>
    public partial class SerializableAppearanceObject : AppearanceObject
    {
    }

    /// <summary>A keyboard shortcut.</summary>
    public partial class KeyShortcut
    {
        public KeyShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    /// <summary>A point with float coordinates.</summary>
    public partial struct PointFloat
    {
        public PointFloat(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        public static implicit operator PointF(PointFloat point)
        {
            return new PointF(point.X, point.Y);
        }

        public static implicit operator PointFloat(PointF point)
        {
            return new PointFloat(point.X, point.Y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X={0} Y={1}", X, Y);
        }
    }
}

namespace DevExpress.Utils
{
    /// <summary>What a tooltip shows: the object it belongs to (a new object re-shows it) and the text.</summary>
    public partial class ToolTipControlInfo
    {
        public object Object { get; set; }
        public string Text { get; set; }
    }

    public partial class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
        {
            SelectedControl = selectedControl;
            ControlMousePosition = controlMousePosition;
        }

        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>
    /// Tooltips of controls (a System.Windows.Forms.ToolTip): on mouse moves it asks GetActiveObjectInfo what to show.
    /// </summary>
    public partial class ToolTipController : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();
        private object m_shownObject;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        internal void Attach(Control control)
        {
            control.MouseMove += Control_MouseMove;
            control.MouseLeave += Control_MouseLeave;
        }

        internal void Detach(Control control)
        {
            control.MouseMove -= Control_MouseMove;
            control.MouseLeave -= Control_MouseLeave;
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, e.Location);
            GetActiveObjectInfo?.Invoke(this, args);
            if (args.Info == null)
            {
                Control_MouseLeave(sender, e);
                return;
            }
            if (Equals(args.Info.Object, m_shownObject))
                return;
            m_shownObject = args.Info.Object;
            m_toolTip.Show(args.Info.Text, control, e.X + 16, e.Y + 16);
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            if (m_shownObject == null)
                return;
            m_shownObject = null;
            m_toolTip.Hide((Control)sender);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Utils.Extensions
{
    public static partial class EnumerableExtensions
    {
        /// <summary>Runs the action on each element in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>
    /// An SVG image: the document text. Resources hold it as the SVG text (or its bytes), turned into an SvgImage
    /// by the type converter; Render draws it with the Svg package.
    /// </summary>
    [TypeConverter(typeof(SvgImageConverter))]
    [Serializable]
    public partial class SvgImage
    {
        public SvgImage(string svgText)
        {
            SvgText = svgText;
        }

        public string SvgText { get; }

        internal static SvgImage FromStream(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
                return new SvgImage(reader.ReadToEnd());
        }

        /// <summary>Draws the image at the given size (the document's own size when empty).</summary>
        public Bitmap Render(Size size)
        {
            var doc = global::Svg.SvgDocument.FromSvg<global::Svg.SvgDocument>(SvgText);
            if (size.IsEmpty)
                return doc.Draw();
            return doc.Draw(size.Width, size.Height);
        }
    }

    /// <summary>Makes an SvgImage from resource text or bytes.</summary>
    public partial class SvgImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string s)
                return new SvgImage(s);
            if (value is byte[] bytes)
                return SvgImage.FromStream(new MemoryStream(bytes));
            return base.ConvertFrom(context, culture, value);
        }
    }
}
