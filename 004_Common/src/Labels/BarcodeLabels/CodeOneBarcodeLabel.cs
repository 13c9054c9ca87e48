/*
 * Describes a Code One barcode label with two settings, encoding mode and symbol size, both
 * persisted through GetObjectDataEx and restored by the deserializing constructor. The nested size
 * enumeration lists an Automatic choice and the versions A to H, S and T. Draw passes each size's
 * numeric position to ZintNetLib, so the member order is part of the contract. Draw encodes Value,
 * first converting it with Utils.ConvertBarcodeDataToGS1 when GS1 mode is chosen, then renders it
 * on a white bitmap stored as BMP bytes in Image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Runtime.Serialization;

using Common.Utils;

using ZintNet;
using ZintNet.SymbologyRendering;

namespace Common.Labels.BarcodeLabels
{
	/// <summary>
	/// Code One
	/// </summary>
	[Serializable]
	public class CodeOneBarcodeLabel : BarcodeLabel
    {
		#region Serialization
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
			{
				throw new ArgumentNullException("info");
			}

			info.AddValue("CodeOneSize", this.CodeOneSize);
			info.AddValue("EncodingMode", this.EncodingMode);
		}
		public CodeOneBarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }

			// Size is restored before mode. Each value passes through its setter, so a stored
			// value equal to the field default raises no notification.
			this.CodeOneSize = (CodeOneSizes)info.GetValue("CodeOneSize", this.CodeOneSize.GetType());
			this.EncodingMode = (EncodingMode)info.GetValue("EncodingMode", this.EncodingMode.GetType());
        }
		#endregion

		public CodeOneBarcodeLabel()
			: base()
        {
        }

		public override Symbology Symbology
        {
            get { return Symbology.CodeOne; }
        }

		#region EncodingMode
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

				// HIBC is refused without any notification, so the previous mode stays in effect.
				if(value == EncodingMode.HIBC)
                {
					return;
                }

				EncodingMode old = m_encodingMode;
				m_encodingMode = value;

				this.OnPropertyChanged("EncodingMode");
				this.OnPropertyChangedEx("EncodingMode", old, value);
			}
		}
		#endregion

		#region CodeOneSize
		private CodeOneSizes m_codeOneSize;
		/// <summary>
		/// Gets or sets the format of the Version S and T size Code One
		/// </summary>
		[Browsable(true)]
		[DisplayName("Размер")]
		[Description("Размер")]
		[TypeConverter(typeof(Label2024EnumConverter))]
		public CodeOneSizes CodeOneSize
		{
			get { return m_codeOneSize; }
			set
			{
				if(value == m_codeOneSize)
				{
					return;
				}

				CodeOneSizes old = m_codeOneSize;
				m_codeOneSize = value;

				this.OnPropertyChanged("CodeOneSize");
				this.OnPropertyChangedEx("CodeOneSize", old, value);
			}
		}
        #endregion

		#region CodeOneSizes
		/// <summary>
		/// Description attributes carry the text of each size; Automatic has none.
		/// </summary>
		[TypeConverter(typeof(Label2024EnumConverter))]
		public enum CodeOneSizes
		{
			/// <summary>
			/// Automatic is 0, so a newly created label asks for automatic sizing; each later
			/// member is one higher in declaration order.
			/// </summary>
			Automatic,
			[Description("16x18 (Version A)")]
			VersionA_16x18,
			[Description("22x22 (Version B)")]
			VersionB_22x22,
			[Description("28x32 (Version C)")]
			VersionC_28x32,
			[Description("40x42 (Version D)")]
			VersionD_40x42,
			[Description("52x54 (Version E)")]
			VersionE_52x54,
			[Description("70x76 (Version F)")]
			VersionF_70x76,
			[Description("104x98 (Version G)")]
			VersionG_104x98,
			[Description("148x134 (Version H)")]
			VersionH_148x134,
			[Description("8xHeight (Version S)")]
			VersionS_8xHeight,
			[Description("16xHeight (Version T)")]
			VersionT_16xHeight
		}
        #endregion

        public override string DefaultValue
        {
            get { return "'SimplePacking is the best software for labeling your products!'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = this.Multiplier;
            zint.TextVisible = this.ShowText;
            zint.Font = this.TextFont;
            zint.BarcodeHeight = this.BarcodeHeight;
            zint.EncodingMode = this.EncodingMode;
			// The cast passes the enum's position: VersionC_28x32 becomes 3 and VersionT_16xHeight
			// becomes 10. Inserting or reordering members changes the size sent to zint.
			zint.CodeOneSize = (Int32)this.CodeOneSize;
            if (String.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = DefaultValue;
            }
			// The check below uses zint.EncodingMode, which was just copied from
			// this.EncodingMode, so the two agree. In any other mode Value goes to zint unchanged.
			String value = this.Value;
			if (zint.EncodingMode == EncodingMode.GS1)
			{
				value = Utils.ConvertBarcodeDataToGS1(this.Value);
			}

			zint.CreateBarcode(this.Symbology, value);

            System.Drawing.Size size = Utils.GetSize(zint, dpi);

            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            if (dpi != null)
            {
                bitmap.SetResolution(dpi.Value, dpi.Value);
            }
            // The white fill before drawing keeps uncovered areas from staying transparent.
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
