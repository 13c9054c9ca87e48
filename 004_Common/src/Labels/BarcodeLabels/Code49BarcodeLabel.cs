/*
 * Describes a Code 49 barcode label with no settings beyond the base label, so only the
 * deserializing constructor takes part in serialization. Draw builds the symbol with standard
 * encoding and renders it onto a white bitmap that is stored as BMP bytes in Image.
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
	/// Label для Code 49
	/// </summary>
	[Serializable]
	public class Code49BarcodeLabel : BarcodeLabel
    {
		#region Serialization
		public Code49BarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }
        }
		#endregion

		public Code49BarcodeLabel()
			: base()
        {
        }

        public override Symbology Symbology
        {
            get { return Symbology.Code49; }
        }
        /// <summary>
        /// This class neither overrides DefaultValue nor writes anything into Formula, so drawing
        /// leaves the label's formula as it was.
        /// </summary>
        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();

            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = this.Multiplier;
            zint.TextVisible = this.ShowText;
            zint.Font = this.TextFont;
            zint.BarcodeHeight = this.BarcodeHeight;
            zint.EncodingMode = EncodingMode.Standard;
            // The evaluated Value is passed, as the other elements do; only a null formula falls back.
            zint.CreateBarcode(this.Symbology, this.Formula == null ? "12345678" : this.Value);

            System.Drawing.Size size = Utils.GetSize(zint, dpi);
            Bitmap bitmap = new Bitmap(size.Width, size.Height);

            if (dpi != null)
            {
                bitmap.SetResolution(dpi.Value, dpi.Value);
            }
            // Clearing to white before DrawBarcode gives the symbol an opaque background in the
            // BMP output.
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
