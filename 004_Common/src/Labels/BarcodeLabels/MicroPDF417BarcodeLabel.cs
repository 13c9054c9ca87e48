/*
 * Renders a MicroPDF417 barcode through ZintNet and adds two editable, serialized settings: the
 * encoding mode and the number of data columns. Each lives in a private field behind a setter that
 * skips unchanged values and raises OnPropertyChanged and then OnPropertyChangedEx.
 * GetObjectDataEx writes both under fixed keys, and the deserialization constructor reads them
 * back under the same keys. Draw hands both settings plus the inherited size, text and font
 * settings to a ZintNetLib, encodes Value (converted first when the mode is GS1) and stores a
 * white-background BMP in Image. The nested MicroPDF417Columns enum supplies the column choices.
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
    /// Штриход MicroPDF417.
    /// </summary>
    [Serializable]
    public class MicroPDF417BarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Кодировка.
        /// </summary>
        private EncodingMode m_encodingMode;

        /// <summary>
        /// Число колонок данных.
        /// </summary>
        private MicroPDF417Columns m_microPDF417Column;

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

            // These key strings must match those read in the deserialization constructor; if one
            // side is renamed, GetValue throws SerializationException for labels saved under the
            // other name.
            info.AddValue("EncodingMode", this.EncodingMode);
            info.AddValue("MicroPDF417Column", this.MicroPDF417Column);
        }

        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public MicroPDF417BarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Both values pass through their setters in this order. A stored GS1 mode is therefore
            // dropped and the field keeps its default, and any value that differs from the default
            // fires both change notifications while the object is still being constructed.
            this.EncodingMode = (EncodingMode)info.GetValue("EncodingMode", this.EncodingMode.GetType());
            this.MicroPDF417Column = (MicroPDF417Columns)info.GetValue("MicroPDF417Column", this.MicroPDF417Column.GetType());
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public MicroPDF417BarcodeLabel()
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
                return Symbology.MicroPDF417;
            }
        }

        /// <summary>
        /// Кодировка.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Кодировка")]
        [Description("Кодировка")]
        public EncodingMode EncodingMode
        {
            get
            {
                return this.m_encodingMode;
            }

            set
            {
                // Assigning the current mode again returns before anything changes, so no
                // notifications go out.
                if (value == this.m_encodingMode)
                {
                    return;
                }

                // GS1 is refused silently: the earlier mode stays and no exception or event is
                // raised.
                if (value == EncodingMode.GS1)
                {
                    return;
                }

                // The previous mode is saved first so that OnPropertyChangedEx receives both the
                // old and the new value.
                EncodingMode oldValue = this.m_encodingMode;
                this.m_encodingMode = value;
                this.OnPropertyChanged("EncodingMode");
                this.OnPropertyChangedEx("EncodingMode", oldValue, value);
            }
        }

        /// <summary>
        /// Число колонок данных.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Колонок данных")]
        [Description("Число колонок данных")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public MicroPDF417Columns MicroPDF417Column
        {
            get
            {
                return this.m_microPDF417Column;
            }

            set
            {
                // Unlike EncodingMode, this setter accepts every MicroPDF417Columns value and
                // skips only an unchanged one.
                if (value == this.m_microPDF417Column)
                {
                    return;
                }

                MicroPDF417Columns oldValue = this.m_microPDF417Column;
                this.m_microPDF417Column = value;
                this.OnPropertyChanged("MicroPDF417Column");
                this.OnPropertyChangedEx("MicroPDF417Column", oldValue, value);
            }
        }

        /// <summary>
        /// Стандартное значение.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                return "'SimplePacking is the best software for labeling your products!'";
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
            // Here the encoding mode comes from the label's property instead of being fixed to
            // Standard.
            zint.EncodingMode = this.EncodingMode;
            // The enum's integer value goes straight to the library, so Automatic passes 0 and c3
            // passes 3.
            zint.PDF417Columns = (int)this.MicroPDF417Column;
            
            // A null, empty or whitespace Formula is overwritten on the label with DefaultValue
            // before Value is read, so the default remains after drawing.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            string msg = this.Value;
            // The test reads the mode already copied into zint. For GS1 only the local message is
            // converted by Utils.ConvertBarcodeDataToGS1, and Value itself is left unchanged.
            if (zint.EncodingMode == EncodingMode.GS1)
            {
                msg = Utils.ConvertBarcodeDataToGS1(this.Value);
            }

            zint.CreateBarcode(this.Symbology, msg);

            // The bitmap is sized after encoding, from the zint instance and the dpi, and takes
            // that dpi as its resolution only when one is given.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // The transparent new bitmap is cleared to white before the barcode is drawn from
                // the top-left corner.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // Image receives the BMP bytes, and the bitmap is disposed only after they are
            // produced.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }

        /// <summary>
        /// Число колонок данных
        /// </summary>
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public enum MicroPDF417Columns
        {
            /// <summary>
            /// Автоматически
            /// </summary>
            Automatic = 0,

            /// <summary>
            /// 1
            /// </summary>
            [Description("1")]
            c1 = 1,

            /// <summary>
            /// 2
            /// </summary>
            [Description("2")]
            c2 = 2,

            /// <summary>
            /// 3
            /// </summary>
            [Description("3")]
            c3 = 3,

            /// <summary>
            /// 4
            /// </summary>
            [Description("4")]
            c4 = 4
        }
    }
}
