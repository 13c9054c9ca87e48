/*
 * Draws an IATA 2 of 5 symbol from the evaluated formula into BMP bytes held in Image, with no
 * settings beyond the base label's.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Common.Utils;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class IATA2of5BarcodeLabel : BarcodeLabel
    {
        #region сериализация

        public IATA2of5BarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
        }

        #endregion
        public IATA2of5BarcodeLabel() : base() { }

        public override Symbology Symbology
        {
            get { return Symbology.IATA2of5; }
        }
        /// <summary>
        /// Nine digits as a quoted string literal, which stands in whenever the formula is blank.
        /// </summary>
        public override string DefaultValue
        {
            get { return "'123456789'"; }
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
            // The default is saved into Formula, so the label keeps it after this draw.
            if (string.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
            string resultData = Value;
            // Encoded first so that GetSize can measure the result for the dpi.
            bc.CreateBarcode(Symbology, resultData);

            Size barcodeSize = Utils.GetSize(bc, dpi);
            Bitmap bitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi != null) bitmap.SetResolution(dpi.Value, dpi.Value);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The new bitmap is transparent; the white fill gives the background.
                g.Clear(Color.White);
                bc.DrawBarcode(g, new PointF(0, 0));
            }
            // Kept as BMP bytes, so the bitmap itself is disposed right after.
            Image = bitmap.ImageToByteArray(ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
