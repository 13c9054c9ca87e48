/*
 * Defines a PostNet barcode element without extra options. Draw encodes Value in standard mode,
 * falling back to DefaultValue for a blank Formula. It renders the symbol at the origin of a white
 * bitmap sized from the symbol and dpi, and stores the image as BMP bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Drawing.Imaging;

using ZintNet;

namespace Common.Labels.BarcodeLabels
{
	[Serializable]
	public class PostNetBarcodeLabel : BarcodeLabel	{
		/// <summary>
		/// Only the base class holds serialized state, so nothing else is restored here.
		/// </summary>
		public PostNetBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
		}

		public PostNetBarcodeLabel()		{
		}

		#region BarcodeLabel

		public override Symbology Symbology => Symbology.PostNet;

		public override string DefaultValue => "'12345678901'"; 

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
			// Standard mode is fixed; it is not configurable on this element.
			zl.EncodingMode = EncodingMode.Standard;

			// A blank Formula is replaced with DefaultValue on the label before Value is used.
			if (String.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
			string s = Value;
			zl.CreateBarcode(Symbology, s);
			// The size is computed after CreateBarcode because it depends on the built symbol as
			// well as on dpi.
			Size size = Utils.GetSize(zl, dpi);
			Bitmap bmp = new Bitmap(size.Width, size.Height);

			if (dpi != null) bmp.SetResolution(dpi.Value, dpi.Value);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				gr.Clear(Color.White);

				PointF P = new PointF(0, 0);
				zl.DrawBarcode(gr, P);
			}
			Image = bmp.ImageToByteArray(ImageFormat.Bmp);
			bmp.Dispose();
		}
	}
}
