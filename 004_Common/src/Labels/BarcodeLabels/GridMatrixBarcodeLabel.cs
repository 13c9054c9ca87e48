/*
 * Draws a Grid Matrix symbol with a chosen fixed size and error-correction level into BMP bytes
 * held in Image. The two settings are nested enums whose numbers are passed straight to the
 * ZintNet encoder as version and ECC level. Both are serialized under their own keys next to the
 * base label data. Draw sets up the encoder, fills in the default formula if it is blank, encodes
 * Value, sizes a bitmap for the dpi and paints the symbol on white.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Common.Utils;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class GridMatrixBarcodeLabel : BarcodeLabel
    {
                #region сериализация

        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            // Stored as enum values; the constructor below reads them back under the same keys.
            info.AddValue("GridMatrixSize", this.GridMatrixSize);
            info.AddValue("ErrorLevel", this.ErrorLevel);
        }

        public GridMatrixBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // The fields already hold their initializer defaults here, since field initializers
            // run before the base constructor; GetType on them gives the enum types GetValue
            // needs.
            this.GridMatrixSize = (GridMatrixSizes)info.GetValue("GridMatrixSize", this.GridMatrixSize.GetType());
            this.ErrorLevel = (GridMatrixErrorLevels)info.GetValue("ErrorLevel", this.ErrorLevel.GetType());
        }

        #endregion

        /// <summary>
        /// Defaults: the smallest size and the lowest correction level.
        /// </summary>
        GridMatrixSizes m_gridMatrixSize = GridMatrixSizes.s18x18;
        GridMatrixErrorLevels m_errorLevels = GridMatrixErrorLevels.p10;
        public GridMatrixBarcodeLabel() : base() { }

        public override Symbology Symbology
        {
            get { return Symbology.GridMatrix; }
        }

        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public enum GridMatrixSizes : int
        {
            [Description("18x18")] s18x18 = 1,
            [Description("30x30")] s30x30 = 2,
            [Description("42x42")] s42x42 = 3,
            [Description("54x54")] s54x54 = 4,
            [Description("66x66")] s66x66 = 5,
            [Description("78x78")] s78x78 = 6,
            [Description("90x90")] s90x90 = 7,
            [Description("102x102")] s102x102 = 8,
            [Description("114x114")] s114x114 = 9,
            [Description("126x126")] s126x126 = 10,
            [Description("138x138")] s138x138 = 11,
            [Description("150x150")] s150x150 = 12,
            [Description("162x162")] s162x162 = 13,
        }

        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public enum GridMatrixErrorLevels : int
        {
            [Description("~10%")]
            p10 = 1,
            [Description("~20%")]
            p20 = 2,
            [Description("~30%")]
            p30 = 3,
            [Description("~40%")]
            p40 = 4,
            [Description("~50%")]
            p50 = 5
        }

        [Browsable(true), DisplayName("Размер"), Description("Размер")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public GridMatrixSizes GridMatrixSize
        {
            get { return m_gridMatrixSize; }
            set
            {
                if (value != m_gridMatrixSize)
                {
                    GridMatrixSizes prevGridMatrixSize = m_gridMatrixSize;
                    m_gridMatrixSize = value;
                    this.OnPropertyChanged("m_gridMatrixSize");
                    this.OnPropertyChangedEx("m_gridMatrixSize", prevGridMatrixSize, value);
                }
            }
        }

        [Browsable(true), DisplayName("Уровень корекции ошибок"), Description("Уровень корекции ошибок")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public GridMatrixErrorLevels ErrorLevel
        {
            get { return m_errorLevels; }
            set
            {
                if (value != m_errorLevels)
                {
                    GridMatrixErrorLevels prevErrorLevels = m_errorLevels;
                    m_errorLevels = value;
                    this.OnPropertyChanged("m_errorLevels");
                    this.OnPropertyChangedEx("m_errorLevels", prevErrorLevels, value);
                }
            }
        }

        public override string DefaultValue
        {
            get { return "'1201982'"; }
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
            // Enum numbers go straight to the encoder, so renumbering the members changes what is
            // drawn.
            bc.GridMatixVersion = (int)GridMatrixSize;
            bc.GridMatrixEccLevel = (int)ErrorLevel;
            // A blank formula gets the default written into Formula before Value is read.
            if (string.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
            string resultData = Value;
            // Encoding precedes GetSize, so the measured size is that of the encoded symbol.
            bc.CreateBarcode(Symbology, resultData);

            Size barcodeSize = Utils.GetSize(bc, dpi);
            Bitmap bitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi != null) bitmap.SetResolution(dpi.Value, dpi.Value);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // White fill, as the new bitmap is transparent.
                g.Clear(Color.White);
                bc.DrawBarcode(g, new PointF(0, 0));
            }
            Image = bitmap.ImageToByteArray(ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
