/*
 * Renders a barcode label whose symbology is fixed by the Symbology override. It encodes the
 * label's Value with ZintNet and stores the drawing as BMP bytes in Image. The class keeps no
 * state of its own, so the serialization constructor only checks info and leaves the rest to the
 * base class. Draw is where the label's settings reach the encoder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Логика BarcodeLabel класса DataLogic2of5BarcodeLabel.
    /// </summary>
    [Serializable()]
    public class DataLogic2of5BarcodeLabel : BarcodeLabel
    {
        #region Размер параметры конструкторы

        /// <summary>
        /// конструктор.
        /// </summary>
        public DataLogic2of5BarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base constructor has already run with this same info by the time this check
            // throws.
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public DataLogic2of5BarcodeLabel() : base()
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
                return Symbology.DataLogic2of5;
            }
        }

        #endregion

        #region Методы

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            // The module width comes from Utils.GetContraDelta. Multiplier, text visibility, font
            // and height come from the label's own settings.
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = Multiplier;
            zint.TextVisible = ShowText;
            zint.Font = TextFont;
            zint.BarcodeHeight = BarcodeHeight;
            zint.EncodingMode = EncodingMode.Standard;

            // Only a null Formula takes the fixed sample digits. An empty or whitespace formula
            // still goes to the Value branch.
            if (Formula == null)
            {
                zint.CreateBarcode(Symbology, "1234567890");
            }
            else
            {
                // This passes the evaluated Value, as the other elements do.
                zint.CreateBarcode(Symbology, Value);
            }

            // The bitmap is sized from the encoded symbol and the requested dpi. With a null dpi
            // it keeps the resolution GDI+ gives new bitmaps.
            Size s = Utils.GetSize(zint, dpi);
            Bitmap bmp = new Bitmap(s.Width, s.Height);
            if (dpi != null)
            {
                bmp.SetResolution((int)dpi, (int)dpi);
            }
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // A new bitmap starts transparent, so the white fill gives the bars an opaque
                // background.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }
            Image = Utils.ImageToByteArray(bmp, ImageFormat.Bmp);
            // The bitmap is disposed only after Image has received the encoded bytes.
            bmp.Dispose();
        }

        #endregion
    }
}
