/*
 * Describes a Code 93 barcode label whose one extra setting decides whether the check digit
 * appears in the caption text. The setting is persisted through GetObjectDataEx and read back by
 * the deserializing constructor under the key "ShowCheckDigitInText". Draw passes it with the base
 * label properties to ZintNetLib, always with standard encoding, encodes Value and stores the
 * rendered bitmap as BMP bytes in Image.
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
	/// Label для Code 93
	/// </summary>
	[Serializable]
	public class Code93BarcodeLabel : BarcodeLabel
    {
		#region Serialization
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
			{
				throw new ArgumentNullException("info");
			}

			info.AddValue("ShowCheckDigitInText", this.ShowCheckDigitInText);
		}
		public Code93BarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }

			// GetBoolean throws when the key is absent, so a stream lacking it fails to load
			// rather than defaulting to false.
			this.ShowCheckDigitInText = info.GetBoolean("ShowCheckDigitInText");
        }
		#endregion

        public override Symbology Symbology
        {
            get { return Symbology.Code93; }
        }
        public override String DefaultValue
        {
            get { return "'ABCD0123'"; }
        }

		public Code93BarcodeLabel()
			: base()
        {
        }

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
				// Equal assignments return early, so neither notification fires for them.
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
            // Only caption display is configurable; no optional check digit flag is set for this
            // symbology here.
            zint.ShowCheckDigit = this.ShowCheckDigitInText;
            zint.EncodingMode = EncodingMode.Standard;
            // A blank formula is replaced with DefaultValue, and the label keeps that value after
            // drawing.
            if (String.IsNullOrWhiteSpace(this.Formula))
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
            using (Graphics gfx = Graphics.FromImage(bitmap))
            {
                gfx.Clear(Color.White);
                zint.DrawBarcode(gfx, new PointF(0, 0));
            }
            // Image receives the encoded bytes; the bitmap is disposed only afterwards.
            this.Image = Utils.ImageToByteArray(bitmap, ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
