/*
 * Renders a MaxiCode barcode through ZintNet and adds one editable, serialized setting, the mode,
 * on top of the shared label behaviour. The mode lives in m_maxicodeMode and starts as Mode4.
 * GetObjectDataEx writes it and the deserialization constructor reads it back under the key
 * "MaxicodeMode". Draw passes the mode to the library together with the inherited size, text and
 * font settings, then encodes Value into a white-background BMP stored in Image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using ZintNet;
using Common.Utils;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Штриход MaxiCode.
    /// </summary>
    [Serializable]
    public class MaxiCodeBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Режим.
        /// </summary>
        private MaxicodeMode m_maxicodeMode = MaxicodeMode.Mode4;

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

            // The key string must match the one read in the deserialization constructor; this
            // override adds only the mode.
            info.AddValue("MaxicodeMode", this.MaxicodeMode);
        }

        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public MaxiCodeBarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The value goes through the MaxicodeMode setter, so a stored Mode2 or Mode3 is
            // dropped and Mode4 stays, and a stored mode other than Mode4 raises both change
            // notifications during construction. A missing key makes GetValue throw
            // SerializationException.
            this.MaxicodeMode = (MaxicodeMode)info.GetValue("MaxicodeMode", this.MaxicodeMode.GetType());
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public MaxiCodeBarcodeLabel()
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
                return Symbology.MaxiCode;
            }
        }

        /// <summary>
        /// Режим.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Режим")]
        [Description("Режим. Доступны 4, 5 и 6")]
        public MaxicodeMode MaxicodeMode
        {
            get
            {
                return this.m_maxicodeMode;
            }

            set
            {
                // Assigning the current mode again returns at once, so no change notification is
                // sent.
                if (value == this.m_maxicodeMode)
                {
                    return;
                }

                // Mode2 and Mode3 are refused silently: the previous mode is kept and no exception
                // or event is produced.
                if (value == MaxicodeMode.Mode2 || value == MaxicodeMode.Mode3)
                {
                    return;
                }

                // The old mode is captured before the field is overwritten so that
                // OnPropertyChangedEx can report both values, after the plain OnPropertyChanged
                // call.
                MaxicodeMode oldValue = this.m_maxicodeMode;
                this.m_maxicodeMode = value;
                this.OnPropertyChanged("MaxicodeMode");
                this.OnPropertyChangedEx("MaxicodeMode", oldValue, value);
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
            // This is the only setting in Draw taken from a property defined in this class; the
            // rest come from the base label.
            zint.MaxicodeMode = this.MaxicodeMode;
            zint.EncodingMode = EncodingMode.Standard;

            // A blank Formula is replaced on the label itself by DefaultValue before Value is
            // read.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            string msg = this.Value;

            zint.CreateBarcode(this.Symbology, msg);

            // The bitmap is sized from the encoded zint instance and the dpi, and resolution is
            // set only when dpi is not null.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // The new bitmap starts transparent, so it is cleared to white before the barcode
                // is drawn at the origin.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // The bitmap is encoded to BMP bytes and then disposed, and Image keeps only the
            // bytes.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }
    }
}
