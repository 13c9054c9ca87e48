/*
 * Defines a two-track Pharmacode barcode element with no options of its own. Draw encodes Value in
 * standard mode, substituting DefaultValue for a blank Formula. It then draws the symbol at the
 * origin of a white bitmap sized from the built symbol and dpi, and keeps the BMP bytes in Image.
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
	public class Pharmacode2TrackBarcodeLabel : BarcodeLabel	{
		/// <summary>
		/// Restores base-class state only, because the element adds no serialized fields.
		/// </summary>
		public Pharmacode2TrackBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
		}

		public Pharmacode2TrackBarcodeLabel()		{
		}
		#region BarcodeLabel
		public override Symbology Symbology => Symbology.Pharmacode2Track;

		public override string DefaultValue => "'123456'"; 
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

			// Standard encoding is always used; the base settings above are the only ones copied
			// from the label.
			zl.EncodingMode = EncodingMode.Standard;
			// A blank or whitespace Formula is overwritten with DefaultValue on the label before
			// Value is taken.
			if (String.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
			string s = Value;
			zl.CreateBarcode(Symbology, s);
			// Utils.GetSize reads the symbol built by CreateBarcode, so these two calls must stay
			// in this order.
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
