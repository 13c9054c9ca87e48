/*
 * Defines a Royal Mail barcode element with no options of its own. Draw copies the base settings
 * onto a new ZintNetLib and encodes Value in standard mode, using DefaultValue when Formula is
 * blank. It draws the symbol at the origin of a white bitmap and stores that bitmap as BMP bytes
 * in Image.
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
	public class RoyalMailBarcodeLabel : BarcodeLabel	{
		/// <summary>
		/// All serialized state belongs to the base class; nothing more is read.
		/// </summary>
		public RoyalMailBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
		}

		public RoyalMailBarcodeLabel()		{
		}

		#region BarcodeLabel

		public override Symbology Symbology => Symbology.RoyalMail;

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
			// The encoding mode is fixed at Standard for this symbology.
			zl.EncodingMode = EncodingMode.Standard;

			// The label's Formula is overwritten with DefaultValue when blank, before Value is
			// read for encoding.
			if (String.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
			string s = Value;
			zl.CreateBarcode(Symbology, s);
			// The size reflects the symbol just created and the requested dpi; a null dpi leaves
			// the bitmap's default resolution.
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
