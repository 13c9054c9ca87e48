/*
 * Describes a Code 39 barcode label with three extra settings: encoding mode, an optional check
 * digit, and whether that digit appears in the caption. Each setting raises both change
 * notifications only when its value really changes. GetObjectDataEx writes the settings under
 * fixed keys, and the deserializing constructor reads the same keys back through the setters, so
 * the key strings in the two places must stay identical. Draw copies the settings and the base
 * label properties into a ZintNetLib instance, encodes Value, paints it on a white bitmap and
 * stores BMP bytes in Image.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

using ZintNet;
using ZintNet.SymbologyRendering;

namespace Common.Labels.BarcodeLabels
{
	/// <summary>
	/// Label для Code 39
	/// </summary>
	[Serializable]
	public class Code39BarcodeLabel : BarcodeLabel
    {
		#region Serialization
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
			{
				throw new ArgumentNullException("info");
			}

			info.AddValue("EncodingMode", this.EncodingMode);
			info.AddValue("UseCheckDigit", this.UseCheckDigit);
			info.AddValue("ShowCheckDigitInText", this.ShowCheckDigitInText);
		}
		public Code39BarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }

			// Restoring through the setters raises change notifications for each value that
			// differs from the field default. GetValue takes the runtime type of the current enum
			// value to convert the stored entry.
			this.EncodingMode = (EncodingMode)info.GetValue("EncodingMode", this.EncodingMode.GetType());
			this.UseCheckDigit = info.GetBoolean("UseCheckDigit");
			this.ShowCheckDigitInText = info.GetBoolean("ShowCheckDigitInText");
        }
		#endregion

        public override Symbology Symbology
        {
            get { return Symbology.Code39; }
        }
        public override String DefaultValue
        {
            get { return "'ABCD0123'"; }
        }

		public Code39BarcodeLabel()
			: base()
        {
        }

		#region Encoding Mode
		private EncodingMode m_encodingMode;
		[Browsable(true)]
		[DisplayName("Кодировка")]
		[Description("Кодировка")]
		public EncodingMode EncodingMode
		{
			get { return m_encodingMode; }
			set
			{
				if(value == m_encodingMode)
				{
					return;
				}

				// GS1 is rejected silently: the setter returns without storing or notifying, so
				// the mode keeps its previous value.
				if(value == EncodingMode.GS1)
                {
					return;
                }

				// The old value is captured before the field changes so OnPropertyChangedEx can
				// report the old and new pair.
				EncodingMode old = m_encodingMode;
				m_encodingMode = value;

				this.OnPropertyChanged("EncodingMode");
				this.OnPropertyChangedEx("EncodingMode", old, value);
			}
		}
		#endregion

		#region UseCheckDigit
		private Boolean m_useCheckDigit;
		[Browsable(true)]
		[DisplayName("Контрольное число")]
		[Description("Использовать контрольное число")]
		public Boolean UseCheckDigit
		{
			get { return m_useCheckDigit; }
			set
			{
				if(value == m_useCheckDigit)
				{
					return;
				}

				Boolean old = m_useCheckDigit;
				m_useCheckDigit = value;

				this.OnPropertyChanged("UseCheckDigit");
				this.OnPropertyChangedEx("UseCheckDigit", old, value);
			}
		}
        #endregion

		#region ShowCheckDigitInText
		private Boolean m_showCheckDigitInText;
		[Browsable(true)]
		[DisplayName("Контрольное число в подписи")]
		[Description("Использовать контрольное число в подписи")]
		public Boolean ShowCheckDigitInText
		{
			get { return m_showCheckDigitInText; }
			set
			{
				if(value == m_showCheckDigitInText)
				{
					return;
				}

				Boolean old = m_showCheckDigitInText;
				m_showCheckDigitInText = value;

				this.OnPropertyChanged("ShowCheckDigitInText");
				this.OnPropertyChangedEx("ShowCheckDigitInText", old, value);
			}
		}
		#endregion

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = this.Multiplier;
            zint.TextVisible = this.ShowText;
            zint.Font = this.TextFont;
            zint.BarcodeHeight = this.BarcodeHeight;
            // ShowCheckDigit and OptionalCheckDigit are set independently, so the caption flag
            // reaches zint even when UseCheckDigit is false.
            zint.ShowCheckDigit = this.ShowCheckDigitInText;
            zint.OptionalCheckDigit = this.UseCheckDigit;
            zint.EncodingMode = this.EncodingMode;
			// An empty or whitespace formula is replaced by DefaultValue before Value is read, and
			// the replacement stays on the label.
			if(String.IsNullOrWhiteSpace(this.Formula))
            {
				this.Formula = DefaultValue;
            }
            zint.CreateBarcode(this.Symbology, this.Value);

            System.Drawing.Size size = Utils.GetSize(zint, dpi);
            Bitmap bitmap = new Bitmap(size.Width, size.Height);

            if (dpi != null)
            {
                bitmap.SetResolution(dpi.Value, dpi.Value);
            }
            // The bitmap is cleared to white first, so areas the symbol does not cover are white
            // rather than transparent. The Graphics is disposed before the bitmap is converted.
            using (Graphics gfx = Graphics.FromImage(bitmap))
            {
                gfx.Clear(Color.White);
                zint.DrawBarcode(gfx, new PointF(0, 0));
            }
            this.Image = Utils.ImageToByteArray(bitmap, ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
