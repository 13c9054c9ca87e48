/*
 * Draws a Han Xin symbol into BMP bytes held in Image, with a size and an error-correction level
 * chosen from ZintNet enums. Both settings are serialized with the label and restored through
 * their setters. Draw passes their numeric values to the encoder as version and error level, then
 * encodes the evaluated formula.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Common.Utils;
using ZintNet;
using System.ComponentModel;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class HanXinBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Not initialized, so it starts at the enum's zero value, unlike the error level below,
        /// which starts at Level1.
        /// </summary>
        HanXinSizes m_hanXinSizes;
        #region сериализация

        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            // Keys must match those read in the deserialization constructor.
            info.AddValue("HanXinSize", this.HanXinSize);
            info.AddValue("HanXinErrorLevel", this.HanXinErrorLevel);
        }
        HanXinErrorLevels m_hanXinErrorLevels = HanXinErrorLevels.Level1;
        public HanXinBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Restored through the setters, which raise change notifications only if the stored
            // value differs from the current one.
            this.HanXinSize = (HanXinSizes)info.GetValue("HanXinSize", this.HanXinSize.GetType());
            this.HanXinErrorLevel = (HanXinErrorLevels)info.GetValue("HanXinErrorLevel", this.HanXinErrorLevel.GetType());
        }

        #endregion
        public HanXinBarcodeLabel() : base() { }

        public override Symbology Symbology
        {
            get { return Symbology.HanXin; }
        }

        [Browsable(true), DisplayName("Размер"), Description("Размер")]
        [TypeConverter(typeof(Label2024EnumConverter))]
        public HanXinSizes HanXinSize
        {
            get { return m_hanXinSizes; }
            set
            {
                if (value != m_hanXinSizes)
                {
                    HanXinSizes prevHanXinSizes = m_hanXinSizes;
                    m_hanXinSizes = value;
                    this.OnPropertyChanged("HanXinSize");
                    this.OnPropertyChangedEx("HanXinSize", prevHanXinSizes, value);
                }
            }
        }

        [Browsable(true), DisplayName("Уровень корекции ошибок"), Description("Уровень корекции ошибок")]
        [TypeConverter(typeof(Label2024EnumConverter))]
        public HanXinErrorLevels HanXinErrorLevel
        {
            get { return m_hanXinErrorLevels; }
            set
            {
                if (value != m_hanXinErrorLevels)
                {
                    HanXinErrorLevels prevHanXinErrorLevels = m_hanXinErrorLevels;
                    m_hanXinErrorLevels = value;
                    this.OnPropertyChanged("HanXinErrorLevel");
                    this.OnPropertyChangedEx("HanXinErrorLevel", prevHanXinErrorLevels, value);
                }
            }
        }

        public override string DefaultValue
        {
            // A text default in single quotes, a string literal in the formula syntax.
            get { return "'This is a Han Xin'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNet.ZintNetLib bc = new ZintNet.ZintNetLib();
            bc.ElementXDimension = Utils.GetContraDelta().Width;
            bc.Multiplier = Multiplier;
            bc.TextVisible = ShowText;
            bc.Font = TextFont;
            bc.BarcodeHeight = BarcodeHeight;
            bc.EncodingMode = ZintNet.EncodingMode.Standard;
            // The encoder receives the enums' underlying numbers as version and error level.
            bc.HanXinVersion = (int)HanXinSize;
            bc.HanXinErrorLevel = (int)HanXinErrorLevel;
            // Writes the default into Formula itself when it is blank, before Value is read.
            if (string.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
            string resultData = Value;
            // Must run before GetSize, which measures the encoded symbol.
            bc.CreateBarcode(Symbology, resultData);

            Size barcodeSize = Utils.GetSize(bc, dpi);
            Bitmap bitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi != null) bitmap.SetResolution(dpi.Value, dpi.Value);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The bitmap starts transparent; clearing gives the white background.
                g.Clear(Color.White);
                bc.DrawBarcode(g, new PointF(0, 0));
            }
            // Converted to BMP bytes before the bitmap is disposed.
            Image = bitmap.ImageToByteArray(ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
