/*
 * Describes a Code 39 Extended barcode label that adds an optional check digit and a flag for
 * showing that digit in the caption. Both values are persisted through GetObjectDataEx and
 * restored by the deserializing constructor under the same key names. Unlike the plain Code 39
 * label it has no encoding-mode setting, and Draw always uses standard encoding. Drawing fills in
 * DefaultValue for an empty formula, encodes Value with ZintNetLib and stores the rendered
 * white-background bitmap as BMP bytes in Image.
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
	public class Code39ExtendedBarcodeLabel : BarcodeLabel
    {
		#region Serialization
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
			{
				throw new ArgumentNullException("info");
			}

			info.AddValue("UseCheckDigit", this.UseCheckDigit);
			info.AddValue("ShowCheckDigitInText", this.ShowCheckDigitInText);
		}
		public Code39ExtendedBarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }
			// Keys must match those written in GetObjectDataEx. A missing key makes GetBoolean
			// throw, so data written without these entries cannot be loaded by this constructor.
			this.UseCheckDigit = info.GetBoolean("UseCheckDigit");
			this.ShowCheckDigitInText = info.GetBoolean("ShowCheckDigitInText");
        }
		#endregion

        public override Symbology Symbology
        {
            get { return Symbology.Code39Extended; }
        }
        public override String DefaultValue
        {
            get { return "'ABCD0123'"; }
        }

		public Code39ExtendedBarcodeLabel()
			: base()
        {
        }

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
				// Assigning the current value is a no-op, so no change notification fires for it.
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
            zint.ShowCheckDigit = this.ShowCheckDigitInText;
            zint.OptionalCheckDigit = this.UseCheckDigit;
            // Standard encoding is fixed here; this label has no property to change it.
            zint.EncodingMode = EncodingMode.Standard;
            if (String.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = DefaultValue;
            }
            zint.CreateBarcode(this.Symbology, this.Value);

            System.Drawing.Size size = Utils.GetSize(zint, dpi);
            Bitmap bitmap = new Bitmap(size.Width, size.Height);

            // SetResolution only records the dpi in the bitmap's metadata after Utils.GetSize has
            // chosen the pixel size. Without a dpi the default resolution remains.
            if (dpi != null)
            {
                bitmap.SetResolution(dpi.Value, dpi.Value);
            }
            using (Graphics gfx = Graphics.FromImage(bitmap))
            {
                gfx.Clear(Color.White);
                zint.DrawBarcode(gfx, new PointF(0, 0));
            }
            // The bitmap is encoded to bytes before it is disposed; Image holds the byte array,
            // not the bitmap.
            this.Image = Utils.ImageToByteArray(bitmap, ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
