/*
 * Defines a serializable label that produces a Matrix2of5 barcode with ZintNet. Symbology selects
 * the symbology, and DefaultValue fills an empty Formula. Draw prepares a ZintNetLib from the
 * inherited label settings in Standard encoding mode, encodes Value, renders it onto a white
 * bitmap and keeps the BMP bytes in Image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Штриход Matrix2of5.
    /// </summary>
    [Serializable]
    public class Matrix2of5BarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// При десериализации.
        /// </summary>
        /// <param name="info">Данные о сериализации.</param>
        /// <param name="context">Контекст.</param>
        public Matrix2of5BarcodeLabel(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // This class has no fields of its own to restore, so the base constructor does the
            // work; a null info causes ArgumentNullException.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// По умолчанию.
        /// </summary>
        public Matrix2of5BarcodeLabel()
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
                return Symbology.Matrix2of5;
            }
        }

        /// <summary>
        /// Стандартное значение.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // The surrounding single quotes are characters of the string, and Draw uses the
                // full text as Formula when Formula is blank.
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

            // When Formula is null, empty or only whitespace, the label's Formula is set to
            // DefaultValue before Value is read, a change that persists on the object.
            if (string.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = this.DefaultValue;
            }

            string msg = this.Value;

            zint.CreateBarcode(this.Symbology, msg);

            // The image size is calculated from the already encoded zint instance and the dpi
            // argument.
            System.Drawing.Size barcodeSize = Utils.GetSize(zint, dpi);
            Bitmap curBitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            // Only a non-null dpi changes the bitmap resolution, and it is applied to both axes.
            if (dpi.HasValue)
            {
                curBitmap.SetResolution(dpi.Value, dpi.Value);
            }

            using (Graphics g = Graphics.FromImage(curBitmap))
            {
                // The initially transparent bitmap is filled with white, then the barcode is drawn
                // starting at (0, 0).
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }

            // The BMP bytes are taken before the bitmap is disposed, and Image keeps only those
            // bytes.
            this.Image = Utils.ImageToByteArray(curBitmap, System.Drawing.Imaging.ImageFormat.Bmp);
            curBitmap.Dispose();
        }
    }
}
