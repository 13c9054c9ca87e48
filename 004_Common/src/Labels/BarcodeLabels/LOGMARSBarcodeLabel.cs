/*
 * Defines a serializable label that draws a LOGMARS barcode through ZintNet, with the check digit
 * shown. Symbology selects the symbology, and DefaultValue provides content for an empty Formula.
 * Draw sets up a ZintNetLib from the inherited settings plus a fixed check-digit flag, encodes
 * Value, paints it on a white bitmap and stores BMP bytes in Image.
 */
using System;
using System.Drawing;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Штриход LOGMARS.
    /// </summary>
    [Serializable]
    public class LOGMARSBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public LOGMARSBarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // No fields of this class are restored; the base constructor handles the data, and a
            // null info raises ArgumentNullException.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public LOGMARSBarcodeLabel()
            : base()
        {
        }

        /// <summary>
        /// Тип штихкода.
        /// </summary>
        public override Symbology Symbology
        {
            get
            {
                return Symbology.LOGMARS;
            }
        }

        /// <summary>
        /// Стандартное значение.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The single quotes and the hyphen are part of the returned string, which Draw
                // writes into Formula when Formula is blank.
                return "'ABC-1234'";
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
            // ShowCheckDigit is set to true here rather than taken from a label property, so it
            // cannot be switched off per label.
            zint.ShowCheckDigit = true;
            zint.EncodingMode = EncodingMode.Standard;

            // A null, empty or whitespace Formula is replaced by DefaultValue on the label itself
            // before Value is read.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            string msg = this.Value;

            zint.CreateBarcode(this.Symbology, msg);

            // The bitmap dimensions come from the zint instance after encoding and from the dpi
            // argument.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            // Resolution is applied only when dpi has a value; a null dpi leaves the bitmap's
            // default.
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // White is painted over the bitmap's initial transparent pixels, and the barcode
                // is then drawn at the top-left corner.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // Conversion to BMP bytes happens before Dispose, so Image keeps a byte copy
            // independent of the bitmap.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }
    }
}
