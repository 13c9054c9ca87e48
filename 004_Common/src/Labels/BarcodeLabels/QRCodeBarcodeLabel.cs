/*
 * Defines a QR Code element that keeps an encoding mode, a symbol size and an error-correction
 * level, saves them through the custom serialization hook, and renders the symbol into BMP bytes.
 * Each setter skips an unchanged value and otherwise raises both change notifications. Draw passes
 * the options to a new ZintNetLib. It reformats Value for GS1 mode, then draws the symbol on a
 * white bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Drawing.Imaging;
using System.ComponentModel;

using ZintNet;

namespace Common.Labels.BarcodeLabels
{
	[Serializable]
	public class QRCodeBarcodeLabel : BarcodeLabel	{
		/// <summary>
		/// Stores the three QR options under keys that the serialization constructor reads back by
		/// the same names.
		/// </summary>
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
			info.AddValue("EncodingMode", EncodingMode);
			info.AddValue("QRCodeSize", QRCodeSize);
			info.AddValue("QRCodeEccLevel", QRCodeEccLevel);
		}

		public QRCodeBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)	{
			if (info == null)		{
				throw new ArgumentNullException("info");
			}
			// Restored through the setters, so a value equal to the current one raises no events.
			// GetType on the current value gives GetValue its enum type.
			EncodingMode = (EncodingMode)info.GetValue("EncodingMode", EncodingMode.GetType());
			QRCodeSize = (QRCodeSizes)info.GetValue("QRCodeSize", QRCodeSize.GetType());
			QRCodeEccLevel = (QRCodeEccLevel)info.GetValue("QRCodeEccLevel", QRCodeEccLevel.GetType());
		}

		public QRCodeBarcodeLabel() { }

		#region BarcodeLabel
		public override Symbology Symbology => Symbology.QRCode;

		public override string DefaultValue => "'QR Code'";
		#endregion

		#region Свойства
		/// <summary>
		/// Has no initializer, so it starts at the enum's zero member.
		/// </summary>
		private EncodingMode m_encodingMode;
		/// <summary>
		/// Кодировка
		/// </summary>
		[Browsable(true), DisplayName("Кодировка"), Description("Кодировка")]
		public EncodingMode EncodingMode
		{
			get
			{
				return m_encodingMode;
			}
			set
			{
				if (value.Equals(m_encodingMode)) return; //защита от лишнего присвоения
				Object oldValue = m_encodingMode;
				m_encodingMode = value;
				OnPropertyChanged("EncodingMode");
				OnPropertyChangedEx("EncodingMode", oldValue, value);
			}
		}

		/// <summary>
		/// Starts at Version1_21x21; Draw hands it to the library as an integer version.
		/// </summary>
		private QRCodeSizes m_qrCodeSizes = QRCodeSizes.Version1_21x21;
		/// <summary>
		/// Размер
		/// </summary>
		[Browsable(true), DisplayName("Размер"), Description("Размер")]
		public QRCodeSizes QRCodeSize
		{
			get
			{
				return m_qrCodeSizes;
			}
			set
			{
				if (value.Equals(m_qrCodeSizes)) return; //защита от лишнего присвоения
				Object oldValue = m_qrCodeSizes;
				m_qrCodeSizes = value;
				OnPropertyChanged("QRCodeSize");
				OnPropertyChangedEx("QRCodeSize", oldValue, value);
			}
		}

		private QRCodeEccLevel m_qrCodeEccLevel;
		/// <summary>
		/// Уровень корекции ошибок
		/// </summary>
		[Browsable(true), DisplayName("Уровень корекции ошибок"), Description("Уровень корекции ошибок")]
		public QRCodeEccLevel QRCodeEccLevel
		{
			get
			{
				return m_qrCodeEccLevel;
			}
			set
			{
				if (value.Equals(m_qrCodeEccLevel)) return; //защита от лишнего присвоения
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
			//http://bwipp.googlecode.com/svn/trunk/tools/t_bwipp.html
			//http://bwipp.googlecode.com/svn/trunk/tools/t_zint.html
			//http://www.barcode-reader.appspot.com/
			ZintNetLib zl = new ZintNetLib();
			//automatic width of the elements in the zl pixels (contraDelta - это из Matrix в пикселя)
			zl.ElementXDimension = Utils.GetContraDelta().Width;
			zl.Multiplier = Multiplier;
			zl.TextVisible = ShowText;
			zl.Font = TextFont;
			zl.BarcodeHeight = BarcodeHeight;

			zl.EncodingMode = this.EncodingMode;
			// The size enum is cast to its integer value for QRVersion, so the numbers behind its
			// members are exactly what the library receives.
			zl.QRVersion = (Int32)this.QRCodeSize;
			zl.QRCodeEccLevel = this.QRCodeEccLevel;

			if (String.IsNullOrWhiteSpace(this.Formula)) this.Formula = DefaultValue;
			string s = this.Value;
			// Only in GS1 mode is Value passed through Utils.ConvertBarcodeDataToGS1; other modes
			// encode Value unchanged.
			if (zl.EncodingMode == EncodingMode.GS1)
				s = Utils.ConvertBarcodeDataToGS1(this.Value);

			zl.CreateBarcode(this.Symbology, s);
			// The size is taken from the built symbol and dpi. The bitmap sits in a using block,
			// so it is disposed once its bytes are copied to Image.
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
