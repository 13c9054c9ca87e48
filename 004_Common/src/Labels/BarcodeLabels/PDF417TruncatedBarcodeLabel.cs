/*
 * Defines a truncated PDF417 barcode element that keeps four symbol options and renders the symbol
 * into BMP bytes. Each option setter ignores an unchanged value; otherwise it raises both change
 * notifications. The EncodingMode setter also refuses GS1. Draw copies the base-class settings and
 * these options onto a new ZintNetLib instance, builds the symbol from Value, and paints it onto a
 * white bitmap sized by Utils.GetSize.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace Common.Labels.BarcodeLabels
{
	[Serializable]
	public class PDF417TruncatedBarcodeLabel : BarcodeLabel
	{
		/// <summary>
		/// Writes three options under fixed keys that the serialization constructor reads back.
		/// PDF417RowHeight is not among them, so a restored label gets the field's initial r2.
		/// </summary>
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			info.AddValue("EncodingMode", EncodingMode);
			info.AddValue("PDF417Column", PDF417Column);
			info.AddValue("PDF417ErrorCorrection", PDF417ErrorCorrection);
		}

		public PDF417TruncatedBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			// Values pass through the property setters, so a stored GS1 mode is dropped and the
			// field keeps its default. A value equal to the current one raises no events. GetType
			// on the current value supplies the enum type that GetValue needs.
			EncodingMode = (ZintNet.EncodingMode)info.GetValue("EncodingMode", EncodingMode.GetType());
			PDF417Column = (PDF417Columns)info.GetValue("PDF417Column", PDF417Column.GetType());
			PDF417ErrorCorrection = (PDF417ErrorCorrections)info.GetValue("PDF417ErrorCorrection", PDF417ErrorCorrection.GetType());
		}

		public PDF417TruncatedBarcodeLabel()
		{
		}

		#region BarcodeLabel

		public override ZintNet.Symbology Symbology => ZintNet.Symbology.PDF417Truncated;

		public override string DefaultValue => "'SimplePacking is the best software for labeling your products!'";

		#endregion BarcodeLabel

		#region Свойства

		/// <summary>
		/// Has no initializer, so it starts at the enum's zero member.
		/// </summary>
		private ZintNet.EncodingMode m_encodingMode;
		/// <summary>
		/// Кодировка
		/// </summary>
		[Browsable(true), DisplayName("Кодировка"), Description("Кодировка")]
		public ZintNet.EncodingMode EncodingMode
		{
			get
			{
				return m_encodingMode;
			}
			set
			{
				if (value.Equals(m_encodingMode)) return; //защита от лишнего присвоения
				// GS1 is refused silently: the field keeps its previous value and no notification
				// is raised.
				if (value == ZintNet.EncodingMode.GS1) return;
				// The old value is captured before the write so that OnPropertyChangedEx can
				// report both the old and the new value.
				Object oldValue = m_encodingMode;
				m_encodingMode = value;
				OnPropertyChanged("EncodingMode");
				OnPropertyChangedEx("EncodingMode", oldValue, value);
			}
		} 


		private PDF417Columns m_pdf417Column;
		/// <summary>
		/// Число колонок данных
		/// </summary>
		[Browsable(true), DisplayName("Колонок данных"), Description("Число колонок данных")]
		public PDF417Columns PDF417Column
		{
			get
			{
				return m_pdf417Column;
			}
			set
			{
				if (value.Equals(m_pdf417Column)) return; //защита от лишнего присвоения
				Object oldValue = m_pdf417Column;
				m_pdf417Column = value;
				OnPropertyChanged("PDF417Column");
				OnPropertyChangedEx("PDF417Column", oldValue, value);
			}
		} 

		private PDF417ErrorCorrections m_pdf417ErrorCorrection;
		/// <summary>
		/// Коррекция ошибок
		/// </summary>
		[Browsable(true), DisplayName("Коррекция ошибок"), Description("Коррекция ошибок")]
		public PDF417ErrorCorrections PDF417ErrorCorrection
		{
			get
			{
				return m_pdf417ErrorCorrection;
			}
			set
			{
				if (value.Equals(m_pdf417ErrorCorrection)) return; //защита от лишнего присвоения
				Object oldValue = m_pdf417ErrorCorrection;
				m_pdf417ErrorCorrection = value;
				OnPropertyChanged("PDF417ErrorCorrection");
				OnPropertyChangedEx("PDF417ErrorCorrection", oldValue, value);
			}
		}

		private PDF417RowHeight m_pdf417RowHeight = Labels.BarcodeLabels.PDF417RowHeight.r2;
		/// <summary>
		/// Высота строки
		/// </summary>
		[Browsable(true), DisplayName("Высота строки"), Description("Высота строки")]
		public PDF417RowHeight PDF417RowHeight
		{
			get
			{
				return m_pdf417RowHeight;
			}
			set
			{
				if (value.Equals(m_pdf417RowHeight)) return; //защита от лишнего присвоения
				Object oldValue = m_pdf417RowHeight;
				m_pdf417RowHeight = value;
				OnPropertyChanged("PDF417RowHeight");
				OnPropertyChangedEx("PDF417RowHeight", oldValue, value);
			}
		}
		#endregion

		#region Методы
		/// <summary>
		/// Отрисовка. Установка изображения штрихкода
		/// </summary>
		/// <param name="dpi">Разрешение изображения.</param>
		public override void Draw(int? dpi)
		{
			// http://zint.org.uk/Manual/chapter/6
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

			zl.EncodingMode = this.EncodingMode;
			// The enums are passed as their underlying integers, so the numbers behind
			// PDF417Columns and PDF417ErrorCorrections members are exactly what the library
			// receives as column count and error level.
			zl.PDF417Columns = (int)PDF417Column;
			zl.PDF417ErrorLevel = (int)PDF417ErrorCorrection;
			zl.PDF417RowHeight = (int)this.PDF417RowHeight;

			// A blank or whitespace Formula is replaced on the label itself before Value is read,
			// so drawing an empty element leaves DefaultValue set as its formula.
			if (String.IsNullOrWhiteSpace(this.Formula)) this.Formula = DefaultValue;
			string s = this.Value;

			zl.CreateBarcode(this.Symbology, s);
			// The size is derived from the symbol just built and from dpi, so CreateBarcode has to
			// run first.
			Size size = Utils.GetSize(zl, dpi);
			Bitmap bmp = new Bitmap(size.Width, size.Height);

			if (dpi != null) bmp.SetResolution(dpi.Value, dpi.Value);
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				// A new Bitmap starts transparent, so it is filled white before the symbol is
				// drawn at the top-left corner.
				gr.Clear(Color.White);

				PointF P = new PointF(0, 0);
				zl.DrawBarcode(gr, P);
			}
			// The rendered image is stored as BMP bytes, then the bitmap is disposed.
			this.Image = bmp.ImageToByteArray(ImageFormat.Bmp);
			bmp.Dispose();
		}
		#endregion
	}
}
