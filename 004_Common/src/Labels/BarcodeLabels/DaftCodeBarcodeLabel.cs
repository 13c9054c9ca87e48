/*
 * Describes a DaftCode barcode label with no settings of its own, so serialization relies on the
 * base class and the deserializing constructor only checks its argument. Draw sets the base label
 * properties on ZintNetLib with standard encoding, fills in DefaultValue for a blank formula,
 * encodes Value and stores the white-background bitmap as BMP bytes in Image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Runtime.Serialization;

using ZintNet;
using ZintNet.SymbologyRendering;

namespace Common.Labels.BarcodeLabels
{
	/// <summary>
	/// Label для DaftCode
	/// </summary>
	[Serializable]
	public class DaftCodeBarcodeLabel : BarcodeLabel
    {
		#region Serialization
		public DaftCodeBarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }
        }
		#endregion

		#region Create
		public DaftCodeBarcodeLabel()
			: base()
        {
        }
		#endregion

        public override Symbology Symbology
        {
            get { return Symbology.DaftCode; }
        }

        public override string DefaultValue
        {
            get { return "'DAFTFDATATFDTFAD'"; }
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
            // The fallback runs before Value is read, and the default stays in Formula after
            // drawing.
            if (String.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = DefaultValue;
            }
            zint.CreateBarcode(this.Symbology, this.Value);

            System.Drawing.Size size = Utils.GetSize(zint, dpi);
            Bitmap bitmap = new Bitmap(size.Width, size.Height);

            if (dpi != null)
            {
                bitmap.SetResolution(dpi.Value, dpi.Value);
            }
            // The using block disposes the Graphics before the bitmap is turned into bytes, so all
            // drawing is finished when it is encoded.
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
