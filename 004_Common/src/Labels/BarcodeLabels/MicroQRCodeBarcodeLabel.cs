/*
 * Renders a Micro QR Code through ZintNet with two extra editable, serialized settings: the symbol
 * size, which starts at VersionM4_17x17, and the error-correction level. Each lives in a private
 * field behind a setter that ignores unchanged values and raises OnPropertyChanged and then
 * OnPropertyChangedEx. GetObjectDataEx writes both under fixed keys that the deserialization
 * constructor reads back. Draw passes the size as a version number and the level to a ZintNetLib
 * with the inherited size, text and font settings, encodes Value in Standard mode and stores a
 * white-background BMP in Image. The nested MicroQRCodeSizes enum lists the four sizes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Common.Utils;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Штриход MicroQRCode.
    /// </summary>
    [Serializable]
    public class MicroQRCodeBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Размер.
        /// </summary>
        private MicroQRCodeSizes m_microQRCodeSizes = MicroQRCodeSizes.VersionM4_17x17;

        /// <summary>
        /// Уровень корекции ошибок.
        /// </summary>
        private QRCodeEccLevel m_qrCodeEccLevel;

        /// <summary>
        /// Заполнение данных для сериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The key names here must match those read in the deserialization constructor, or
            // loading a saved label fails with SerializationException.
            info.AddValue("MicroQRCodeSize", this.MicroQRCodeSize);
            info.AddValue("QRCodeEccLevel", this.QRCodeEccLevel);
        }

        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public MicroQRCodeBarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Values are restored through the setters, size first and then level. A stored High
            // level is dropped and the field keeps its default, and any value that differs from
            // its default raises change notifications while construction is still running.
            this.MicroQRCodeSize = (MicroQRCodeSizes)info.GetValue("MicroQRCodeSize", this.MicroQRCodeSize.GetType());
            this.QRCodeEccLevel = (QRCodeEccLevel)info.GetValue("QRCodeEccLevel", this.QRCodeEccLevel.GetType());
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public MicroQRCodeBarcodeLabel()
            : base()
        {
        }

        /// <summary>
        /// Тип штриход.
        /// </summary>
        public override Symbology Symbology
        {
            get
            {
                return Symbology.MicroQRCode;
            }
        }

        /// <summary>
        /// Размер.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Размер")]
        [Description("Размер")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public MicroQRCodeSizes MicroQRCodeSize
        {
            get
            {
                return this.m_microQRCodeSizes;
            }

            set
            {
                // Re-assigning the current size returns early, so listeners hear nothing.
                if (value == this.m_microQRCodeSizes)
                {
                    return;
                }

                // The old size is kept so that OnPropertyChangedEx can report the transition from
                // the old value to the new one.
                MicroQRCodeSizes oldValue = this.m_microQRCodeSizes;
                this.m_microQRCodeSizes = value;
                this.OnPropertyChanged("MicroQRCodeSize");
                this.OnPropertyChangedEx("MicroQRCodeSize", oldValue, value);
            }
        }

        /// <summary>
        /// Уровень корекции ошибок.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Уровень корекции ошибок")]
        [Description("Уровень корекции ошибок")]
        public QRCodeEccLevel QRCodeEccLevel
        {
            get
            {
                return this.m_qrCodeEccLevel;
            }

            set
            {
                // An unchanged level returns early without notifications.
                if (value == this.m_qrCodeEccLevel)
                {
                    return;
                }

                // High is refused silently: the previous level stays and neither an exception nor
                // an event is produced.
                if (value == QRCodeEccLevel.High)
                {
                    return;
                }

                // The old level is captured before the field changes so that both values reach
                // OnPropertyChangedEx.
                QRCodeEccLevel oldValue = this.m_qrCodeEccLevel;
                this.m_qrCodeEccLevel = value;
                this.OnPropertyChanged("QRCodeEccLevel");
                this.OnPropertyChangedEx("QRCodeEccLevel", oldValue, value);
            }
        }

        /// <summary>
        /// Стандартное значение.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                return "'9876543210921'";
            }
        }

        /// <summary>
        /// Печатать.
        /// </summary>
        /// <param name="dpi">DPI изображения.</param>
        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = this.Multiplier;
            zint.TextVisible = this.ShowText;
            zint.Font = this.TextFont;
            zint.BarcodeHeight = this.BarcodeHeight;
            // The encoding mode is fixed to Standard here and is not a setting of this label.
            zint.EncodingMode = EncodingMode.Standard;
            // MicroQRCodeSizes has no explicit values, so members count from 0 in declaration
            // order: VersionM1_11x11 passes 0 and VersionM4_17x17 passes 3. Reordering the enum
            // would change the number sent.
            zint.QRVersion = (int)this.MicroQRCodeSize;
            // The level is passed as the enum itself, and because of the setter it is never High
            // unless the field's default is High.
            zint.QRCodeEccLevel = this.QRCodeEccLevel;

            // A blank Formula is replaced on the label by DefaultValue before Value is read, so
            // the change persists on the object.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            string msg = this.Value;

            zint.CreateBarcode(this.Symbology, msg);

            // The bitmap size comes from the encoded zint instance and the dpi, and the dpi is
            // applied as resolution only when present.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // The new bitmap's transparent pixels are painted white, then the symbol is drawn
                // from the origin.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // BMP bytes are produced first and the bitmap disposed afterwards, so Image keeps only
            // its own byte data.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }

        /// <summary>
        /// Размеры Micro QR Code.
        /// </summary>
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public enum MicroQRCodeSizes
        {
            /// <summary>
            /// 11x11 (Version M1)
            /// </summary>
            [Description("11x11 (Version M1)")]
            VersionM1_11x11,

            /// <summary>
            /// 13x13 (Version M2)
            /// </summary>
            [Description("13x13 (Version M2)")]
            VersionM2_13x13,

            /// <summary>
            /// 15x15 (Version M3)
            /// </summary>
            [Description("15x15 (Version M3)")]
            VersionM3_15x15,

            /// <summary>
            /// 17x17 (Version M4)
            /// </summary>
            [Description("17x17 (Version M4)")]
            VersionM4_17x17
        }
    }
}
