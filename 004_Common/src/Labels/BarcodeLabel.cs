using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Common.Fonts;
using Common.Formula;
using Common.Formula.FormulaEditor;
using Melvania.Logs;
using ZintNet;

namespace Common.Labels
{
    /// <summary>
    /// Base of the barcode elements. The data is the result of Formula; Draw (in each symbology's element) encodes
    /// it with ZintNet into Image, and the element takes the size of the picture. The settings common to all
    /// symbologies are saved here, each element saves its own in GetObjectDataEx.
    /// </summary>
    [Serializable]
    public abstract class BarcodeLabel : BaseImageLabel
    {
        private string m_formula;
        private NCalc.Expression m_expression;
        private int m_multiplier = 1;
        private bool m_showText = true;
        private Font m_textFont = new Font(FontFamily.GenericSansSerif, 8f);
        private float? m_barcodeHeight;
        private bool m_isUsedForAggregation;
        private FontEx m_fontEx = new FontEx();

        protected BarcodeLabel()
        {
            Formula = DefaultValue;
        }

        protected BarcodeLabel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Formula = info.GetString("Formula");
            Multiplier = info.GetInt32("Multiplier");
            ShowText = info.GetBoolean("ShowText");
            BarcodeHeight = info.GetSingle("BarcodeHeight");
            IsUsedForAggregation = info.GetBoolean("IsUsedForAggregation");
            // A font that cannot be restored keeps the default, as for text elements.
            try
            {
                TextFont = (Font)info.GetValue("TextFont", typeof(Font));
                FontEx = (FontEx)info.GetValue("FontEx", typeof(FontEx));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        [Browsable(false)]
        public abstract Symbology Symbology { get; }

        /// <summary>
        /// The formula a new or empty element gets, a sample of valid data for the symbology.
        /// </summary>
        [Browsable(false)]
        public virtual string DefaultValue => "'1234567890'";

        [Browsable(true), DisplayName("Формула"), Description("Формула по которой вычисляется значение штрихкода"), Editor(typeof(FormulaUIEditor), typeof(UITypeEditor))]
        public string Formula
        {
            get { return m_formula; }
            set
            {
                string oldValue = m_formula;
                m_formula = value;
                m_expression = new NCalc.Expression(m_formula ?? string.Empty);
                m_expression.EvaluateFunction += Functions.EvaluateFunction;
                if (oldValue != value)
                {
                    OnPropertyChanged("Formula");
                    OnPropertyChangedEx("Formula", oldValue, value);
                }
            }
        }

        /// <summary>
        /// The data of the barcode: the result of Formula as text. A formula with errors throws FormatException.
        /// </summary>
        [Browsable(false)]
        public string Value
        {
            get
            {
                if (m_expression == null)
                {
                    return string.Empty;
                }
                if (m_expression.HasErrors())
                {
                    throw new FormatException(m_expression.Error);
                }
                return Convert.ToString(m_expression.Evaluate()) ?? string.Empty;
            }
        }

        [Browsable(true), DisplayName("Множитель"), Description("Ширина узкого элемента штрихкода в точках экрана")]
        public int Multiplier
        {
            get { return m_multiplier; }
            set
            {
                if (m_multiplier == value)
                {
                    return;
                }
                int oldValue = m_multiplier;
                m_multiplier = value;
                OnPropertyChanged("Multiplier");
                OnPropertyChangedEx("Multiplier", oldValue, value);
            }
        }

        [Browsable(true), DisplayName("Показывать текст"), Description("Показывать данные штрихкода текстом")]
        public bool ShowText
        {
            get { return m_showText; }
            set
            {
                if (m_showText == value)
                {
                    return;
                }
                m_showText = value;
                OnPropertyChanged("ShowText");
                OnPropertyChangedEx("ShowText", !value, value);
            }
        }

        [Browsable(true), DisplayName("Шрифт"), Description("Шрифт текста штрихкода")]
        public Font TextFont
        {
            get { return m_textFont; }
            set
            {
                if (Equals(m_textFont, value))
                {
                    return;
                }
                Font oldValue = m_textFont;
                m_textFont = value;
                OnPropertyChanged("TextFont");
                OnPropertyChangedEx("TextFont", oldValue, value);
            }
        }

        /// <summary>
        /// Height of the bars in millimetres. Until it is set, it is the element's height at the time of the first
        /// drawing.
        /// </summary>
        [Browsable(true), DisplayName("Высота штрихкода, мм"), Description("Высота штрихов")]
        public float BarcodeHeight
        {
            get
            {
                if (!m_barcodeHeight.HasValue)
                {
                    m_barcodeHeight = Height * Utils.GetContraDelta().Height;
                }
                return m_barcodeHeight.Value;
            }
            set
            {
                if (m_barcodeHeight == value)
                {
                    return;
                }
                float? oldValue = m_barcodeHeight;
                m_barcodeHeight = value;
                OnPropertyChanged("BarcodeHeight");
                OnPropertyChangedEx("BarcodeHeight", oldValue, value);
            }
        }

        [Browsable(true), DisplayName("Агрегация"), Description("Код этого штрихкода используется при агрегации")]
        public bool IsUsedForAggregation
        {
            get { return m_isUsedForAggregation; }
            set
            {
                if (m_isUsedForAggregation == value)
                {
                    return;
                }
                m_isUsedForAggregation = value;
                OnPropertyChanged("IsUsedForAggregation");
                OnPropertyChangedEx("IsUsedForAggregation", !value, value);
            }
        }

        [Browsable(false)]
        public FontEx FontEx
        {
            get { return m_fontEx; }
            set { m_fontEx = value; }
        }

        /// <summary>
        /// A new picture also sets the element's size to the picture's, in screen units.
        /// </summary>
        public override byte[] Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
                var image = ((DevExpress.XtraDiagram.DiagramImage)this).Image;
                if (image != null)
                {
                    Width = image.Width / image.HorizontalResolution * 25.4f * Utils.GetDelta().Width;
                    Height = image.Height / image.VerticalResolution * 25.4f * Utils.GetDelta().Height;
                }
            }
        }

        /// <summary>
        /// Encodes Value in Symbology with the common settings into Image, at dpi when one is given. Elements
        /// with settings of their own draw themselves.
        /// </summary>
        public override void Draw(int? dpi = null)
        {
            var zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = Multiplier;
            zint.TextVisible = ShowText;
            zint.Font = TextFont;
            zint.BarcodeHeight = BarcodeHeight;
            if (string.IsNullOrWhiteSpace(Formula))
            {
                Formula = DefaultValue;
            }
            zint.CreateBarcode(Symbology, Value);
            Size size = Utils.GetSize(zint, dpi);
            using (var bitmap = new Bitmap(size.Width, size.Height))
            {
                if (dpi.HasValue)
                {
                    bitmap.SetResolution(dpi.Value, dpi.Value);
                }
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    zint.DrawBarcode(graphics, new PointF(0, 0));
                }
                Image = bitmap.ImageToByteArray(System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Formula", Formula);
            info.AddValue("Multiplier", Multiplier);
            info.AddValue("ShowText", ShowText);
            info.AddValue("BarcodeHeight", BarcodeHeight);
            info.AddValue("IsUsedForAggregation", IsUsedForAggregation);
            info.AddValue("TextFont", TextFont);
            info.AddValue("FontEx", FontEx);
            GetObjectDataEx(info, context);
        }

        /// <summary>
        /// Saves the settings of the symbology's own element.
        /// </summary>
        public virtual void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
