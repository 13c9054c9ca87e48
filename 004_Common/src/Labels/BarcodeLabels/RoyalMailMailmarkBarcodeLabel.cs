using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Drawing.Imaging;

using ZintNet;

namespace Common.Labels.BarcodeLabels
{
	/// <summary>
	/// Label element for Royal Mail Mailmark; it has no DefaultValue override and encodes the evaluated
	/// Value.
	/// </summary>
	[Serializable]
	public class RoyalMailMailmarkBarcodeLabel : BarcodeLabel	{
		public RoyalMailMailmarkBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
		}

		public RoyalMailMailmarkBarcodeLabel()		{
		}

		#region BarcodeLabel
		public override Symbology Symbology => Symbology.RoyalMailMailmark;
		#endregion

		/// <summary>
		/// Отрисовка. Установка изображения штрихкода
		/// </summary>
		/// <param name="dpi">Разрешение изображения.</param>
		public override void Draw(int? dpi)	{
			// http://zint.org.uk/Manual/chapter/6_PDF417_Symbol_Options.html
			// http://bwipp.googlecode.com/svn/trunk/tools/t_bwipp.html
			// http://bwipp.googlecode.com/svn/trunk/tools/t_zint.html
			// http://www.barcode-reader.appspot.com/
			ZintNetLib zl = new ZintNetLib();
			//automatic width of the elements in the zl pixels (contraDelta - это из Matrix в пикселя)
			zl.ElementXDimension = Utils.GetContraDelta().Width;
			zl.Multiplier = Multiplier;
			zl.TextVisible = ShowText;
			zl.Font = TextFont;
			zl.BarcodeHeight = BarcodeHeight;
			// Encoding is fixed to Standard.
			zl.EncodingMode = EncodingMode.Standard;

			// Uses the evaluated Value; a blank formula falls back to the literal.
			zl.CreateBarcode(Symbology, string.IsNullOrWhiteSpace(Formula) ? "12345678901" : Value);
			Size size = Utils.GetSize(zl, dpi);
			Bitmap bmp = new Bitmap(size.Width, size.Height);

			if (dpi != null) bmp.SetResolution(dpi.Value, dpi.Value);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				// Gives a white background instead of transparency.
				gr.Clear(Color.White);

				PointF P = new PointF(0, 0);
				zl.DrawBarcode(gr, P);
			}
			Image = bmp.ImageToByteArray(ImageFormat.Bmp);
			bmp.Dispose();
		}
	}
}
