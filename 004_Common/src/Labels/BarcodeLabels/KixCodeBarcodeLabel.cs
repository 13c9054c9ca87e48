/*
 * Defines a serializable label that produces a KixCode barcode image through ZintNet. The
 * overridden Symbology selects the symbology, and DefaultValue supplies content when no Formula is
 * set. Draw configures a fresh ZintNetLib from the inherited label settings, encodes Value,
 * renders it on a white bitmap and keeps the BMP bytes in Image.
 */
using System;
using System.Drawing;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Штриход KixCode.
    /// </summary>
    [Serializable]
    public class KixCodeBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public KixCodeBarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The base constructor restores all state because this class keeps no fields of its
            // own; a null info raises ArgumentNullException.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public KixCodeBarcodeLabel()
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
                return Symbology.KixCode;
            }
        }

        /// <summary>
        /// Стандартное значение.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The quotes are included in the string itself; Draw copies the whole text, quotes
                // and all, into a blank Formula.
                return "'A123456'";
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

            // When Formula is null, empty or only whitespace, the label's own Formula is set to
            // DefaultValue, so the change outlives this call and happens before Value is read.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            string msg = this.Value;

            zint.CreateBarcode(this.Symbology, msg);

            // The size is computed from the zint instance after encoding, so it reflects the
            // encoded message and the dpi argument.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            // SetResolution runs only when a dpi is given; otherwise the bitmap keeps its default
            // resolution.
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // Clearing to white replaces the transparent pixels of the new bitmap, and the
                // barcode is then painted at the origin.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // Image receives BMP bytes, and the bitmap is released only after that conversion.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }
    }
}
