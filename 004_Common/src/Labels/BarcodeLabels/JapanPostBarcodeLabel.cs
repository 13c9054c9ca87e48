/*
 * Defines a serializable label that draws a JapanPost barcode with the ZintNet library. Symbology
 * and DefaultValue fix the symbology and the fallback content. Draw copies the inherited size,
 * text and font settings into a new ZintNetLib, encodes Value, paints the result onto a white
 * bitmap and stores it in Image as BMP bytes.
 */
using System;
using System.Drawing;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Штриход JapanPost.
    /// </summary>
    [Serializable]
    public class JapanPostBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public JapanPostBarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // No fields of this class are restored here, so all state comes from the base
            // constructor; a null info ends in ArgumentNullException.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public JapanPostBarcodeLabel()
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
                return Symbology.JapanPost;
            }
        }

        /// <summary>
        /// Стандартное значение.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The single quotes are part of the returned string, and Draw writes this exact
                // text into Formula when Formula is blank.
                return "'123456789'";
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
            zint.EncodingMode = EncodingMode.Standard;

            // A null, empty or whitespace-only Formula is overwritten on the label itself with
            // DefaultValue, so drawing changes the object's state before Value is read.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            string msg = this.Value;

            zint.CreateBarcode(this.Symbology, msg);

            // The bitmap size is taken after CreateBarcode, from the encoded zint instance and the
            // requested dpi.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            // Without a dpi the bitmap keeps the resolution that new Bitmap gives it.
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // A new Bitmap starts with transparent pixels, so the canvas is cleared to white
                // before the barcode is drawn from the top-left corner.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // The bitmap is turned into BMP bytes before it is disposed, and Image holds only
            // those bytes.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }
    }
}
