/*
 * Defines an SSCC-18 barcode element that adds no options. Draw encodes Value in standard mode,
 * substituting DefaultValue when Formula is blank. It then renders the symbol at the origin of a
 * white bitmap sized from the symbol and dpi, and keeps the result as BMP bytes in Image.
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
	public class SSCC18BarcodeLabel : BarcodeLabel	{
		/// <summary>
		/// Restores base-class state only; no extra fields are serialized for this element.
		/// </summary>
		public SSCC18BarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
		}

		public SSCC18BarcodeLabel()		{
		}

		#region BarcodeLabel

		public override Symbology Symbology => Symbology.SSCC18;

		public override string DefaultValue => "'12345678901'"; 
		#endregion
		/// <summary>
		/// Отрисовка. Установка изображения штрихкода
		/// </summary>
		/// <param name="dpi">Разрешение изображения.</param>
		public override void Draw(int? dpi)	{
			// http://zint.org.uk/Manual/chapter/5_Setting_bar_heights.html
			// http://zint.org.uk/Manual/chapter/3_Linear_Symbol_Options.html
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
			// Standard encoding is used unconditionally, with no property to change it.
			zl.EncodingMode = ZintNet.EncodingMode.Standard;

			// The fallback changes the label's own Formula and runs before Value is taken for
			// encoding.
			if (String.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
			string s = Value;
			zl.CreateBarcode(Symbology, s);
			// Utils.GetSize depends on the symbol built by CreateBarcode, so it must follow that
			// call.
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
