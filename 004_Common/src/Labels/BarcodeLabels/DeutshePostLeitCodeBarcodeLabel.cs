/*
 * Draws a DeutshePostLeitCode barcode for the label through ZintNet and keeps it as BMP bytes in
 * Image. The class stores nothing beyond the base label: the symbology override selects the code.
 * Draw applies the shared size, text and height settings, substitutes the default formula when
 * none is set, and encodes Value in standard mode.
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
    /// Логика BarcodeLabel класса DeutshePostLeitCodeBarcodeLabel.
    /// </summary>
    [Serializable()]
    public class DeutshePostLeitCodeBarcodeLabel : BarcodeLabel
    {
        #region Размер параметры конструкторы

        /// <summary>
        /// конструктор.
        /// </summary>
        public DeutshePostLeitCodeBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public DeutshePostLeitCodeBarcodeLabel() : base()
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
                return Symbology.DeutshePostLeitCode;
            }
        }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        public override string DefaultValue
        {
            // The single quotes make this a string literal when it becomes the formula, so Value
            // yields the ten digits.
            get { return "'1234567890'"; }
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

            // Writing the default into Formula changes the label itself, not just this drawing.
            if( String.IsNullOrWhiteSpace( Formula ) )
            {
                Formula = DefaultValue;
            }

            string v1 = Value;
            // Encoder exceptions are not caught here. A rejected value leaves Image unchanged and
            // the exception reaches the caller.
            zint.CreateBarcode(Symbology, v1);

            // With a non-null dpi, that value is also recorded below as the bitmap's horizontal
            // and vertical resolution.
            Size s = Utils.GetSize(zint, dpi);
            Bitmap bmp = new Bitmap(s.Width, s.Height);
            if (dpi != null)
            {
                bmp.SetResolution((int)dpi, (int)dpi);
            }
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The white fill is needed because a new bitmap starts transparent.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }
            Image = Utils.ImageToByteArray(bmp, ImageFormat.Bmp);
            bmp.Dispose();
        }

        #endregion
    }
}
