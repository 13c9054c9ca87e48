/*
 * Defines a rectangular Micro QR element with an encoding mode, a rectangular size and an
 * error-correction level, saved through the custom serialization hook. Each setter skips an
 * unchanged value and otherwise raises both change notifications. The level setter also refuses
 * zero and Quartile. Draw passes these options to a new ZintNetLib, reformats Value in GS1 mode,
 * and stores the rendered white-background bitmap as BMP bytes in Image.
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
	public class RectangularMicroQRCodeBarcodeLabel : BarcodeLabel	{
		/// <summary>
		/// Writes the encoding mode, size and error-correction level under keys that the
		/// serialization constructor reads by the same names.
		/// </summary>
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
			info.AddValue("EncodingMode", EncodingMode);
			info.AddValue("RectangularMicroQRCodeSizes", RectangularMicroQRCodeSizes);
			info.AddValue("QRCodeEccLevel", QRCodeEccLevel);
		}

		public RectangularMicroQRCodeBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
			// Goes through the setters, so a stored level of zero or Quartile is dropped and the
			// field keeps Medium. An unchanged value raises no events.
			EncodingMode = (EncodingMode)info.GetValue("EncodingMode", EncodingMode.GetType());
			RectangularMicroQRCodeSizes = (RectangularMicroQRCodeSizes)info.GetValue("RectangularMicroQRCodeSizes", RectangularMicroQRCodeSizes.GetType());
			QRCodeEccLevel = (QRCodeEccLevel)info.GetValue("QRCodeEccLevel", QRCodeEccLevel.GetType());
		}

		public RectangularMicroQRCodeBarcodeLabel() {}

		#region BarcodeLabel
		public override string DefaultValue => "'123456789'"; 

		public override Symbology Symbology => Symbology.RectangularMicroQRCode; 
		#endregion
		#region Свойства
		/// <summary>
		/// Has no initializer, so it starts at the enum's zero member.
		/// </summary>
		private EncodingMode m_encodingMode;
		/// <summary>
		/// Кодировка
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DisplayName("Кодировка"), System.ComponentModel.Description("Кодировка")]
		public EncodingMode EncodingMode
		{
			get
			{
				return m_encodingMode;
			}
			set
			{
				if (value.Equals(m_encodingMode)) return; //защита от лишнего присвоения
				EncodingMode oldValue = m_encodingMode;
				m_encodingMode = value;
				OnPropertyChanged("EncodingMode");
				OnPropertyChangedEx("EncodingMode", oldValue, value);
			}
		}

		/// <summary>
		/// Starts at R7x43; Draw passes its integer value to the library as the QR version.
		/// </summary>
		private RectangularMicroQRCodeSizes m_rectangularMicroQRCodeSizes = RectangularMicroQRCodeSizes.R7x43;
		/// <summary>
		/// Размер
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DisplayName("Размер"), System.ComponentModel.Description("Размер")]
		public RectangularMicroQRCodeSizes RectangularMicroQRCodeSizes
		{
			get
			{
				return m_rectangularMicroQRCodeSizes;
			}
			set
			{
				if (value.Equals(m_rectangularMicroQRCodeSizes)) return; //защита от лишнего присвоения
				var oldValue = m_rectangularMicroQRCodeSizes;
				m_rectangularMicroQRCodeSizes = value;
				OnPropertyChanged("RectangularMicroQRCodeSizes");
				OnPropertyChangedEx("RectangularMicroQRCodeSizes", oldValue, value);
			}
		}

		/// <summary>
		/// Starts at Medium, a level the setter accepts, unlike zero or Quartile.
		/// </summary>
		private QRCodeEccLevel m_qrCodeEccLevel = QRCodeEccLevel.Medium;
		/// <summary>
		/// Уровень корекции ошибок
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.DisplayName("Уровень корекции ошибок"), System.ComponentModel.Description("Уровень корекции ошибок")]
		public QRCodeEccLevel QRCodeEccLevel
		{
			get
			{
				return m_qrCodeEccLevel;
			}
			set
			{
				if (value.Equals(m_qrCodeEccLevel)) return; //защита от лишнего присвоения

				// Levels whose underlying value is 0, and Quartile, are refused silently, with no
				// change and no notification; for example, setting Quartile on a label at Medium
				// leaves Medium.
				if ((Int32)value == 0 || value.Equals(QRCodeEccLevel.Quartile)) return;
				Object oldValue = m_qrCodeEccLevel;
				m_qrCodeEccLevel = value;
				OnPropertyChanged("QRCodeEccLevel");
				OnPropertyChangedEx("QRCodeEccLevel", oldValue, value);
			}
		}
		#endregion

		#region Методы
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

			zl.EncodingMode = EncodingMode;
			// The rectangular size goes through the same QRVersion property as plain QR sizes, as
			// its enum's integer value.
			zl.QRVersion = (Int32)this.RectangularMicroQRCodeSizes;
			zl.QRCodeEccLevel = QRCodeEccLevel;

			if (String.IsNullOrWhiteSpace(this.Formula)) this.Formula = DefaultValue;
			string s = this.Value;
			// GS1 mode reformats Value with Utils.ConvertBarcodeDataToGS1 before encoding; other
			// modes encode Value as it is.
			if (zl.EncodingMode.Equals(EncodingMode.GS1))
				s = Utils.ConvertBarcodeDataToGS1(this.Value);

			zl.CreateBarcode(this.Symbology, s);
			// The bitmap is sized from the built symbol and dpi, and the using block disposes it
			// once its BMP bytes are in Image.
			Size size = Utils.GetSize(zl, dpi);
			using (Bitmap bmp = new Bitmap(size.Width, size.Height))
			{
				if (dpi != null) bmp.SetResolution(dpi.Value, dpi.Value);
				using (Graphics gr = Graphics.FromImage(bmp))
				{
					gr.Clear(Color.White);

					PointF P = new PointF(0, 0);
					zl.DrawBarcode(gr, P);
				}
				this.Image = bmp.ImageToByteArray(ImageFormat.Bmp);
			}
		}
		#endregion
	}
}
