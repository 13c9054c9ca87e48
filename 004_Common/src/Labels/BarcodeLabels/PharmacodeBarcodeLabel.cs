/*
 * Defines a Pharmacode barcode element that adds nothing beyond the base class. Draw builds the
 * symbol from Value in standard mode, using DefaultValue when Formula is blank. It renders the
 * symbol onto a white bitmap at the origin, sized from the symbol and dpi, and saves it to Image
 * as BMP bytes.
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
	public class PharmacodeBarcodeLabel : BarcodeLabel	{
		/// <summary>
		/// Nothing beyond the base-class data is read, since no extra fields exist here.
		/// </summary>
		public PharmacodeBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
		}

		public PharmacodeBarcodeLabel()		{
		}

		#region BarcodeLabel

		public override Symbology Symbology => Symbology.Pharmacode;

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

			// The mode is hard-coded to Standard rather than taken from a label property.
			zl.EncodingMode = EncodingMode.Standard;
			// The label's own Formula is changed when it is blank, and this happens before Value
			// is read for encoding.
			if (String.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
			string s = Value;
			zl.CreateBarcode(Symbology, s);
			// The size comes from the created symbol and the requested dpi; when dpi is null the
			// resolution call below is skipped.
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
