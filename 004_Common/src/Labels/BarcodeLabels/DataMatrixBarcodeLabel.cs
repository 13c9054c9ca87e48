/*
 * Renders a Data Matrix label with ZintNet and adds four symbol options to the base label:
 * encoding mode, symbol size, rectangular extension and square-only. The options live in backing
 * fields. GetObjectDataEx writes them and the serialization constructor reads them back under the
 * same keys. Each setter reports a change through both change events. Draw copies the options onto
 * a fresh encoder, makes sure a formula exists, converts the value to GS1 form in that mode, falls
 * back to the default text when the encoder rejects the data, and stores the result as BMP bytes
 * in Image.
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
    /// Логика BarcodeLabel класса DataMatrixBarcodeLabel.
    /// </summary>
    [Serializable()]
    public class DataMatrixBarcodeLabel : BarcodeLabel
    {
        #region Размер параметры конструкторы

        /// <summary>
        /// These are the backing fields for the four options. They hold their type defaults until a
        /// setter or the serialization constructor assigns them.
        /// </summary>
        private EncodingMode m_encodingMode;
        private DataMatrixSize m_dataMatrixSize;
        private bool m_dataMatrixRectExtn;
        private bool m_dataMatrixSquare;

        /// <summary>
        /// Adds only this class's four options. The key strings must match those the serialization
        /// constructor reads.
        /// </summary>
        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            info.AddValue("EncodingMode", EncodingMode);
            info.AddValue("DataMatrixSize", DataMatrixSize);
            info.AddValue("DataMatrixRectExtn", DataMatrixRectExtn);
            info.AddValue("DataMatrixSquare", DataMatrixSquare);
        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public DataMatrixBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            // GetType on the still-default property only supplies the enum type for GetValue. A
            // stream lacking any of these keys makes the read throw SerializationException. Each
            // restored value is assigned through its setter, so one that differs from the current
            // value raises the change events during construction.
            EncodingMode = (EncodingMode)info.GetValue("EncodingMode", EncodingMode.GetType());
            DataMatrixSize = (DataMatrixSize)info.GetValue("DataMatrixSize", DataMatrixSize.GetType());
            DataMatrixRectExtn = info.GetBoolean("DataMatrixRectExtn");
            DataMatrixSquare = info.GetBoolean("DataMatrixSquare");
        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public DataMatrixBarcodeLabel() : base()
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
                return Symbology.DataMatrix;
            }
        }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        public override string DefaultValue
        {
            // The single quotes make the text a string literal once it is used as Formula. The
            // fallback in Draw strips them so the bare text is encoded.
            get { return "'This is a Data Matrix'"; }
        }

        /// <summary>
        /// Для машинного чтения кодов.
        /// </summary>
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
                // Assigning the current value returns early, so no events fire. Otherwise both
                // notifications carry the property name, and the extended one also carries the old
                // and new value.
                if (value == m_encodingMode)
                {
                    return;
                }

                EncodingMode oldValue = m_encodingMode;
                m_encodingMode = value;

                OnPropertyChanged("EncodingMode");
                OnPropertyChangedEx("EncodingMode", oldValue, m_encodingMode);
            }
        }

        /// <summary>
        /// Для машинного чтения кодов.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Размер")]
        [Description("Размер")]
        public DataMatrixSize DataMatrixSize
        {
            get
            {
                return m_dataMatrixSize;
            }

            set
            {
                if (value == m_dataMatrixSize)
                {
                    return;
                }

                DataMatrixSize oldValue = m_dataMatrixSize;
                m_dataMatrixSize = value;

                OnPropertyChanged("DataMatrixSize");
                OnPropertyChangedEx("DataMatrixSize", oldValue, m_dataMatrixSize);
            }
        }

        /// <summary>
        /// Для машинного чтения кодов.
        /// </summary>
        public bool DataMatrixRectExtn
        {
            get
            {
                return m_dataMatrixRectExtn;
            }

            set
            {
                if (value == m_dataMatrixRectExtn)
                {
                    return;
                }

                bool oldValue = m_dataMatrixRectExtn;
                m_dataMatrixRectExtn = value;

                OnPropertyChanged("DataMatrixRectExtn");
                OnPropertyChangedEx("DataMatrixRectExtn", oldValue, m_dataMatrixRectExtn);
            }
        }

        /// <summary>
        /// Для машинного чтения кодов.
        /// </summary>
        public bool DataMatrixSquare
        {
            get
            {
                return m_dataMatrixSquare;
            }

            set
            {
                if (value == m_dataMatrixSquare)
                {
                    return;
                }

                bool oldValue = m_dataMatrixSquare;
                m_dataMatrixSquare = value;

                OnPropertyChanged("DataMatrixSquare");
                OnPropertyChangedEx("DataMatrixSquare", oldValue, m_dataMatrixSquare);
            }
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
            zint.EncodingMode = EncodingMode;
            zint.DataMatrixSize = DataMatrixSize;
            zint.DataMatrixRectExtn = DataMatrixRectExtn;
            zint.DataMatrixSquare = DataMatrixSquare;

            // A blank formula is replaced on the label itself, so the label keeps the default
            // formula after drawing.
            if( String.IsNullOrWhiteSpace( Formula ) )
            {
                Formula = DefaultValue;
            }

            string value = Value;
            // Only GS1 mode rewrites the data through Utils.ConvertBarcodeDataToGS1. The test
            // reads the mode that was just copied onto the encoder.
            if( zint.EncodingMode == EncodingMode.GS1 )
            {
                value = Utils.ConvertBarcodeDataToGS1(Value);
            }
            try
            {
                zint.CreateBarcode(Symbology, value);
            }
            catch( ZintNetDLLException ex )
            {
                // If the data cannot be encoded, the default text, without its formula quotes, is
                // drawn instead and the error is logged. If it fails too, the exception propagates.
                zint.CreateBarcode(Symbology, DefaultValue.Replace("'", string.Empty));
                // Logging comes after the fallback call, so a fallback that throws leaves the
                // first exception unlogged.
                Melvania.Logs.Logger.Error(ex);
            }

            Size s = Utils.GetSize(zint, dpi);
            // The using block disposes the bitmap even when drawing or conversion throws. Image is
            // assigned only after both succeed.
            using (Bitmap bmp = new Bitmap(s.Width, s.Height))
            {
                if (dpi != null)
                {
                    bmp.SetResolution((int)dpi, (int)dpi);
                }
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    zint.DrawBarcode(g, new PointF(0, 0));
                }
                Image = Utils.ImageToByteArray(bmp, ImageFormat.Bmp);
            }
        }

        #endregion
    }
}
