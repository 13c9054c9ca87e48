/*
 * Renders a PDF417 barcode through ZintNet and adds editable settings for encoding mode, data
 * column count, error-correction level and row height. Each setting lives in a private field
 * behind a setter that skips unchanged values and raises OnPropertyChanged and then
 * OnPropertyChangedEx. GetObjectDataEx writes three of these settings under fixed keys, and the
 * deserialization constructor reads the same three back. Draw copies every setting, cast to
 * integers where the library expects numbers, into a ZintNetLib together with the inherited size,
 * text and font settings. It then encodes Value and stores a white-background BMP in Image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Штриход PDF417.
    /// </summary>
    [Serializable]
    public class PDF417BarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Кодировка.
        /// </summary>
        private EncodingMode m_encodingMode;

        /// <summary>
        /// Число колонок данных.
        /// </summary>
        private PDF417Columns m_pdf417Column;

        /// <summary>
        /// Коррекция ошибок.
        /// </summary>
        private PDF417ErrorCorrections m_pdf417ErrorCorrection;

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

            // Writes the encoding mode, column count and error correction, each under a key the
            // deserialization constructor reads back; the names must match on both sides or
            // GetValue throws SerializationException.
            info.AddValue("EncodingMode", this.EncodingMode);
            info.AddValue("PDF417Column", this.PDF417Column);
            info.AddValue("PDF417ErrorCorrection", this.PDF417ErrorCorrection);
        }

        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public PDF417BarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The three values go through their setters in this order. A stored GS1 mode is
            // dropped so the field keeps its default, and values that differ from the defaults
            // fire change notifications during construction.
            this.EncodingMode = (EncodingMode)info.GetValue("EncodingMode", this.EncodingMode.GetType());
            this.PDF417Column = (PDF417Columns)info.GetValue("PDF417Column", this.PDF417Column.GetType());
            this.PDF417ErrorCorrection = (PDF417ErrorCorrections)info.GetValue("PDF417ErrorCorrection", this.PDF417ErrorCorrection.GetType());
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public PDF417BarcodeLabel()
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
                return Symbology.PDF417;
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
                // Re-assigning the current mode returns before any change or notification.
                if (value == this.m_encodingMode)
                {
                    return;
                }

                // GS1 is refused silently: the previous mode stays and nothing is raised or
                // thrown.
                if (value == EncodingMode.GS1)
                {
                    return;
                }

                // The old mode is saved first so OnPropertyChangedEx receives both values.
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
        public PDF417Columns PDF417Column
        {
            get
            {
                return this.m_pdf417Column;
            }

            set
            {
                // Any PDF417Columns value is accepted; only an unchanged one is skipped.
                if (value == this.m_pdf417Column)
                {
                    return;
                }

                // Capturing the old column value lets OnPropertyChangedEx report what was
                // replaced.
                PDF417Columns oldValue = this.m_pdf417Column;
                this.m_pdf417Column = value;
                this.OnPropertyChanged("PDF417Column");
                this.OnPropertyChangedEx("PDF417Column", oldValue, value);
            }
        }

        /// <summary>
        /// Коррекция ошибок.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Коррекция ошибок")]
        [Description("Коррекция ошибок")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public PDF417ErrorCorrections PDF417ErrorCorrection
        {
            get
            {
                return this.m_pdf417ErrorCorrection;
            }

            set
            {
                // Every PDF417ErrorCorrections value is accepted, and an unchanged one is skipped
                // without notifications.
                if (value == this.m_pdf417ErrorCorrection)
                {
                    return;
                }

                PDF417ErrorCorrections oldValue = this.m_pdf417ErrorCorrection;
                this.m_pdf417ErrorCorrection = value;
                this.OnPropertyChanged("PDF417ErrorCorrection");
                this.OnPropertyChangedEx("PDF417ErrorCorrection", oldValue, value);
            }
        }

        /// <summary>
        /// Высота строки.
        /// </summary>
        private PDF417RowHeight m_pdf417RowHeight = PDF417RowHeight.r2;

        /// <summary>
        /// Высота строки.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Высота строки")]
        [Description("Высота строки")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public PDF417RowHeight PDF417RowHeight
        {
            // Returns m_pdf417RowHeight, which starts at r2, whereas the other PDF417 fields start
            // at their enum's default value.
            get
            {
                return this.m_pdf417RowHeight;
            }

            set
            {
                // An unchanged row height returns early, and any other value is stored and
                // announced through both notification methods.
                if (value == this.m_pdf417RowHeight)
                {
                    return;
                }

                PDF417RowHeight oldValue = this.m_pdf417RowHeight;
                this.m_pdf417RowHeight = value;
                this.OnPropertyChanged("PDF417RowHeight");
                this.OnPropertyChangedEx("PDF417RowHeight", oldValue, value);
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
            // Here the encoding mode comes from the label's property and is not fixed to Standard.
            zint.EncodingMode = this.EncodingMode;
            // Columns, error level and row height are passed as the underlying integers of their
            // enum members, so the numbers declared on those members are what the library
            // receives.
            zint.PDF417Columns = (int)this.PDF417Column;
            zint.PDF417ErrorLevel = (int)this.PDF417ErrorCorrection;
            zint.PDF417RowHeight = (int)this.PDF417RowHeight;

            // A null, empty or whitespace Formula is overwritten on the label with DefaultValue
            // before Value is read, and it keeps that default afterwards.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            // Value is encoded as it is, with no GS1 conversion.
            string msg = this.Value;

            zint.CreateBarcode(this.Symbology, msg);

            // The bitmap is sized after encoding from the zint instance and the dpi, and the dpi
            // is set as resolution only when one is given.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // The bitmap starts transparent, so it is cleared to white before the barcode is
                // drawn at the top-left corner.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // The image is stored as BMP bytes, and the bitmap is disposed only after the
            // conversion.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }
    }
}
