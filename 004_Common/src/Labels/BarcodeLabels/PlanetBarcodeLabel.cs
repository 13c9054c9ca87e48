/*
 * Defines a Planet barcode element with no options of its own. Draw copies the base drawing
 * settings onto a new ZintNetLib, encodes Value in standard mode with DefaultValue as the fallback
 * for a blank Formula, and draws the result at the origin of a white bitmap whose BMP bytes become
 * Image.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Drawing.Imaging;

namespace Common.Labels.BarcodeLabels
{
	[Serializable]
	public class PlanetBarcodeLabel : BarcodeLabel
	{
		/// <summary>
		/// The base constructor restores all state; this class reads nothing further from info.
		/// </summary>
		public PlanetBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
		}

		public PlanetBarcodeLabel()
		{
		}

		#region BarcodeLabel

		public override ZintNet.Symbology Symbology => ZintNet.Symbology.Planet;

		public override string DefaultValue => "'12345678901'";

		#endregion
		/// <summary>
		/// Отрисовка. Установка изображения штрихкода
		/// </summary>
		/// <param name="dpi">Разрешение изображения.</param>
		public override void Draw(int? dpi)
		{
			// http://zint.org.uk/Manual/chapter/6_PDF417_Symbol_Options.html
			// http://bwipp.googlecode.com/svn/trunk/tools/t_bwipp.html
			// http://bwipp.googlecode.com/svn/trunk/tools/t_zint.html
			// http://www.barcode-reader.appspot.com/
			ZintNet.ZintNetLib zl = new ZintNet.ZintNetLib();
			//automatic width of the elements in the zl pixels (contraDelta - это из Matrix в пикселя)
			zl.ElementXDimension = Utils.GetContraDelta().Width;
			zl.Multiplier = this.Multiplier;
			zl.TextVisible = this.ShowText;
			zl.Font = this.TextFont;
			zl.BarcodeHeight = this.BarcodeHeight;
			// The encoding mode is always Standard, since this element exposes no property for it.
			zl.EncodingMode = ZintNet.EncodingMode.Standard;

			// When Formula is blank or whitespace, DefaultValue is written into it first, so Value
			// is read only after the fallback.
			if (String.IsNullOrWhiteSpace(this.Formula)) this.Formula = DefaultValue;
			string s = this.Value;
			zl.CreateBarcode(this.Symbology, s);
			// Utils.GetSize measures the symbol created just above; the bitmap uses that size, and
			// its resolution is set only when dpi is given.
			Size size = Utils.GetSize(zl, dpi);
			Bitmap bmp = new Bitmap(size.Width, size.Height);

			if (dpi != null) bmp.SetResolution(dpi.Value, dpi.Value);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				gr.Clear(Color.White);

				PointF P = new PointF(0, 0);
				zl.DrawBarcode(gr, P);
			}
			this.Image = bmp.ImageToByteArray(ImageFormat.Bmp);
			bmp.Dispose();
		}
	}
}
