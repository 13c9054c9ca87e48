/*
 * Renders a Code 32 barcode label to BMP bytes. Draw configures a ZintNetLib instance from the
 * label's text, font, height and multiplier settings with standard encoding, builds the symbol
 * from Value, paints it on a white bitmap sized by Utils.GetSize and stores the bytes in Image.
 * The class adds no serialized fields, so both constructors only defer to the base.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

using ZintNet;
using ZintNet.SymbologyRendering;

namespace Common.Labels.BarcodeLabels
{
	/// <summary>
	/// Код 32, Кодирование в Италии аптечных товаров
	/// </summary>
	[Serializable]
	public class Code32BarcodeLabel : BarcodeLabel
    {
		public Code32BarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }
        }
		public Code32BarcodeLabel()
			: base()
        {
        }

        public override Symbology Symbology
        {
            get { return Symbology.Code32; }
        }
        public override String DefaultValue
        {
            get { return "'12345678'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = this.Multiplier;
            zint.TextVisible = this.ShowText;
            zint.Font = this.TextFont;
            zint.BarcodeHeight = this.BarcodeHeight;
            zint.EncodingMode = EncodingMode.Standard;
            // Drawing itself writes DefaultValue into Formula when the formula is empty or
            // whitespace, and this happens before Value is read for the symbol.
            if (String.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = DefaultValue;
            }
            zint.CreateBarcode(this.Symbology, this.Value);

            System.Drawing.Size size = Utils.GetSize(zint, dpi);
            Bitmap bitmap = new Bitmap(size.Width, size.Height);

            // Without a dpi the bitmap keeps its default resolution.
            if (dpi != null)
            {
                bitmap.SetResolution(dpi.Value, dpi.Value);
            }
            using (Graphics gfx = Graphics.FromImage(bitmap))
            {
                gfx.Clear(Color.White);
                zint.DrawBarcode(gfx, new PointF(0, 0));
            }
            this.Image = Utils.ImageToByteArray(bitmap, ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
