/*
 * Produces BMP bytes of a ZintNet AusPostReplyPaid barcode for this label. Draw builds a new
 * ZintNetLib from the inherited settings, encodes Value, asks Utils.GetSize for the symbol size at
 * dpi, then draws on a white bitmap of that size and saves it into Image.
 */
using System.Drawing;
using System.Drawing.Imaging;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    public class AusPostReplyPaidBarcodeLabel : BarcodeLabel
    {
        public override ZintNet.Symbology Symbology => Symbology.AusPostReplyPaid;

        public override string DefaultValue => "'12345678'";

        public override void Draw(int? dpi)
        {
            var barcode = new ZintNet.ZintNetLib();

            // Each module is one screen pixel, 25.4 / DpiX millimetres wide; for example, about
            // 0.265 at 96 dpi.
            barcode.ElementXDimension = Utils.GetContraDelta().Width;

            barcode.Multiplier = Multiplier;

            barcode.TextVisible = ShowText;
            barcode.Font = TextFont;
            barcode.BarcodeHeight = BarcodeHeight;
            barcode.EncodingMode = EncodingMode.Standard;


            if (string.IsNullOrWhiteSpace(Formula))
                Formula = DefaultValue;

            barcode.CreateBarcode(Symbology, Value);

            Size actualSizeInModelUnits = Utils.GetSize(barcode, dpi);
            using (Bitmap bitmap = new Bitmap(actualSizeInModelUnits.Width, actualSizeInModelUnits.Height))
            {
                // Gives the bitmap the same dpi that GetSize measured with; a null dpi leaves both
                // at their defaults.
                if (dpi != null)
                    bitmap.SetResolution((float)dpi, (float)dpi);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    barcode.DrawBarcode(g, new PointF(0.0f, 0.0f));
                }

                Image = Utils.ImageToByteArray(bitmap, ImageFormat.Bmp);
            }
        }
    }
}
