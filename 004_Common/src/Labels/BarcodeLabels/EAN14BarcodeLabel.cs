/*
 * Renders an EAN-14 label with ZintNet in standard encoding mode and stores it as BMP bytes in
 * Image. The class adds no options to the base label, so its serialization constructor needs
 * nothing beyond the null check. Draw supplies the default formula when none is set and encodes
 * Value without a fallback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Логика BarcodeLabel класса EAN14BarcodeLabel.
    /// </summary>
    [Serializable()]
    public class EAN14BarcodeLabel : BarcodeLabel
    {
        #region Размер параметры конструкторы

        /// <summary>
        /// конструктор.
        /// </summary>
        public EAN14BarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public EAN14BarcodeLabel() : base()
        {
        }


        #endregion

        #region Поля и Свойства

        /// <summary>
        /// Тип штриход кода
        /// </summary>
        public override Symbology Symbology
        {
            get
            {
                return Symbology.EAN14;
            }
        }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        public override string DefaultValue
        {
            // Thirteen digits, quoted so that the formula evaluates to a string.
            get { return "'1234567890123'"; }
        }

        #endregion

        #region Методы

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = Multiplier;
            zint.TextVisible = ShowText;
            zint.Font = TextFont;
            zint.BarcodeHeight = BarcodeHeight;
            zint.EncodingMode = EncodingMode.Standard;

            // The default is written into Formula, so the label keeps it after this call.
            if (String.IsNullOrWhiteSpace(Formula))
            {
                Formula = DefaultValue;
            }


            string value = Value;
            // Encoder exceptions propagate and leave Image as it was.
            zint.CreateBarcode(Symbology, value);

            Size s = Utils.GetSize(zint, dpi);

            Bitmap bmp = new Bitmap(s.Width, s.Height);
            if (dpi != null)
            {
                bmp.SetResolution((int)dpi, (int)dpi);
            }

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The white fill is needed because a new bitmap is transparent until painted.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }
            Image = Utils.ImageToByteArray(bmp, ImageFormat.Bmp);
            // The bitmap is disposed only after Image holds its BMP bytes.
            bmp.Dispose();
        }

        #endregion
    }
}
