/*
 * Draws an ITF-14 symbol with a chosen bearer style into BMP bytes held in Image. The bearer style
 * is the label's only extra setting. It is serialized under its own key, restored through its
 * setter and handed to the ZintNet encoder before the evaluated formula is encoded and painted on
 * a white bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Common.Utils;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class ITF14BarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Unset until assigned, so a new label uses the enum's zero value.
        /// </summary>
        ITF14BearerStyle m_itf14BearerStyle;
                #region сериализация

        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            info.AddValue("ITF14BearerStyle", this.ITF14BearerStyle);
        }

        public ITF14BarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // GetType on the current field value yields the enum type even before anything is
            // assigned, as a boxed enum keeps its type.
            this.ITF14BearerStyle = (ITF14BearerStyle)info.GetValue("ITF14BearerStyle", this.ITF14BearerStyle.GetType());
        }

        #endregion

        public ITF14BarcodeLabel() : base() { }

        public override Symbology Symbology
        {
            get { return Symbology.ITF14; }
        }

        /// <summary>
        /// It has no display attributes, so a property grid shows it under its own name.
        /// </summary>
        public ITF14BearerStyle ITF14BearerStyle
        {
            get { return m_itf14BearerStyle; }
            set
            {
                if (value != m_itf14BearerStyle)
                {
                    ITF14BearerStyle prevITF14BearerStyle = m_itf14BearerStyle;
                    m_itf14BearerStyle = value;
                    this.OnPropertyChanged("ITF14BearerStyle");
                    this.OnPropertyChangedEx("ITF14BearerStyle", prevITF14BearerStyle, value);
                }
            }
        }
        public override string DefaultValue
        {
            // Thirteen digits, the data part of a 14-digit ITF-14 whose last digit is the check
            // digit.
            get { return "'9876543210921'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNet.ZintNetLib bc = new ZintNet.ZintNetLib();
            bc.ElementXDimension = Utils.GetContraDelta().Width;
            bc.Multiplier = Multiplier;
            bc.TextVisible = ShowText;
            bc.Font = TextFont;
            bc.BarcodeHeight = BarcodeHeight;
            bc.ITF14BearerStyle = ITF14BearerStyle;
            bc.EncodingMode = ZintNet.EncodingMode.Standard;
            // The default is stored into Formula itself before Value is read.
            if (string.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
            string resultData = Value;
            bc.CreateBarcode(Symbology, resultData);

            Size barcodeSize = Utils.GetSize(bc, dpi);
            Bitmap bitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi != null) bitmap.SetResolution(dpi.Value, dpi.Value);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // Drawn at the origin onto the bitmap that was just cleared to white.
                bc.DrawBarcode(g, new PointF(0, 0));
            }
            Image = bitmap.ImageToByteArray(ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
