/*
 * Renders an Ultracode symbol with a chosen encoding mode and error-correction level, both saved
 * by GetObjectDataEx and restored by the serialization constructor under the keys EncodingMode and
 * UltracodeErrorLevel. Draw copies the label's settings onto a new ZintNet engine, falls back to
 * DefaultValue when Formula is blank, converts Value with Utils.ConvertBarcodeDataToGS1 when the
 * mode is GS1, and stores the BMP bytes of the white-background drawing in Image.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using ZintNet;
using System.ComponentModel;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class UltracodeBarcodeLabel : BarcodeLabel
    {
        EncodingMode m_encodingMode;
        UltracodeErrorLevels m_ultracodeErrorLevel;

        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("EncodingMode", this.EncodingMode);
            info.AddValue("UltracodeErrorLevel", this.UltracodeErrorLevel);
        }

        public UltracodeBarcodeLabel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Both values are restored through their setters; each raises OnPropertyChangedEx only
            // when the stored value differs from the field's default.
            this.EncodingMode = (EncodingMode)info.GetValue("EncodingMode", this.EncodingMode.GetType());
            this.UltracodeErrorLevel = (UltracodeErrorLevels)info.GetValue("UltracodeErrorLevel", this.UltracodeErrorLevel.GetType());
        }

        public UltracodeBarcodeLabel()
            : base()
        { }

        public override Symbology Symbology
        {
            get { return Symbology.Ultracode; }
        }
        
        [Browsable(true)]
        [DisplayName("Кодировка")]
        [Description("Кодировка")]
        public EncodingMode EncodingMode
        {
            get
            {
                return m_encodingMode;
            }
            set
            {
                // Equal values return early. This setter raises only OnPropertyChangedEx, with no
                // OnPropertyChanged call.
                if (value == m_encodingMode)
                    return;
                var pre = m_encodingMode;

                m_encodingMode = value;

                OnPropertyChangedEx("EncodingMode", pre, value);
            }
        }

        [Browsable(true)]
        [DisplayName("Уровень корекции ошибок")]
        [Description("Уровень корекции ошибок")]
        public UltracodeErrorLevels UltracodeErrorLevel
        {
            get
            {
                return m_ultracodeErrorLevel;
            }
            set
            {
                if (value == m_ultracodeErrorLevel)
                    return;
                var pre = m_ultracodeErrorLevel;

                m_ultracodeErrorLevel = value;

                OnPropertyChangedEx("UltracodeErrorLevel", pre, value);
            }
        }

        public override string DefaultValue
        {
            // Thirteen digits in a quoted literal, assigned to Formula by Draw when Formula is
            // blank.
            get { return "'9876543210921'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNet.ZintNetLib zintEngine = new ZintNet.ZintNetLib();
            zintEngine.ElementXDimension = Utils.GetContraDelta().Width;
            zintEngine.Multiplier = Multiplier;
            zintEngine.TextVisible = ShowText;
            zintEngine.Font = TextFont;
            zintEngine.BarcodeHeight = BarcodeHeight;
            zintEngine.EncodingMode = EncodingMode;
            // The enum is passed to the engine as its integer value.
            zintEngine.UltracodeErrorLevel = (int)UltracodeErrorLevel;
            zintEngine.UltracodeCompression = 0;

            if (string.IsNullOrWhiteSpace(Formula))
                Formula = DefaultValue;
            var value = Value;

            // Only GS1 mode converts the data; in every other mode the local copy of Value is
            // passed unchanged. The GS1 branch reads Value again rather than reusing the local
            // copy.
            if (zintEngine.EncodingMode == EncodingMode.GS1)
                value = Utils.ConvertBarcodeDataToGS1(Value);

            zintEngine.CreateBarcode(Symbology, value);

            System.Drawing.Size size = Utils.GetSize(zintEngine, dpi);

            // Bitmap size comes from Utils.GetSize; a given dpi is set on both axes.
            var image = new System.Drawing.Bitmap(size.Width, size.Height);
            if (dpi.HasValue)
                image.SetResolution(dpi.Value, dpi.Value);
            using (var g = System.Drawing.Graphics.FromImage(image))
            {
                g.Clear(System.Drawing.Color.White);
                zintEngine.DrawBarcode(g, new System.Drawing.PointF(0, 0));
            }

            this.Image = Utils.ImageToByteArray(image, System.Drawing.Imaging.ImageFormat.Bmp);
            image.Dispose();
        }
    }
}
