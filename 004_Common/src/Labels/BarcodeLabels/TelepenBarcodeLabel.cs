/*
 * Produces a Telepen barcode image for the label. Draw configures a fresh ZintNet engine from the
 * label's display settings, substitutes DefaultValue for a blank Formula, encodes Value in
 * standard mode, draws the result onto a white bitmap at the origin and saves the BMP bytes into
 * Image.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class TelepenBarcodeLabel : BarcodeLabel
    {
        public TelepenBarcodeLabel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Raises ArgumentNullException for a null info, after base(info, context) has already
            // run.
            if (info == null)
                throw new ArgumentNullException("info");
        }

        public TelepenBarcodeLabel()
            : base()
        { }

        public override ZintNet.Symbology Symbology
        {
            get { return ZintNet.Symbology.Telepen; }
        }

        public override string DefaultValue
        {
            get { return "'12345678901'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNet.ZintNetLib zintEngine = new ZintNet.ZintNetLib();
            zintEngine.ElementXDimension = Utils.GetContraDelta().Width;
            zintEngine.Multiplier = Multiplier;
            zintEngine.TextVisible = ShowText;
            zintEngine.Font = TextFont;
            zintEngine.BarcodeHeight = BarcodeHeight;

            zintEngine.EncodingMode = ZintNet.EncodingMode.Standard;

            // A null, empty or whitespace-only Formula is replaced permanently by the default
            // literal, not just for this call.
            if (string.IsNullOrWhiteSpace(Formula))
                Formula = DefaultValue;
            var correctValue = Value;

            zintEngine.CreateBarcode(Symbology, correctValue);

            System.Drawing.Size size = Utils.GetSize(zintEngine, dpi);

            var image = new System.Drawing.Bitmap(size.Width, size.Height);
            if (dpi.HasValue)
                image.SetResolution(dpi.Value, dpi.Value);
            using (var g = System.Drawing.Graphics.FromImage(image))
            {
                g.Clear(System.Drawing.Color.White);
                zintEngine.DrawBarcode(g, new System.Drawing.PointF(0, 0));
            }

            // Image receives the byte form first; the bitmap is disposed only after the conversion
            // has read it.
            this.Image = Utils.ImageToByteArray(image, System.Drawing.Imaging.ImageFormat.Bmp);
            image.Dispose();
        }
    }
}
