/*
 * Draws an ISBN symbol with an optional add-on into BMP bytes held in Image. The add-on is a
 * formula kept as text for serialization and compiled into an NCalc expression each time it is
 * set. The private Suppliment getter evaluates that expression at draw time and yields an empty
 * string when there is nothing usable. Draw hands the supplement and the layout settings to a new
 * ZintNet encoder, encodes Value and paints the result on white.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Text;
using Common.Formula;
using Common.Formula.FormulaEditor;
using Common.Utils;
using NCalc;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class ISBNBarcodeLabel : BarcodeLabel
    {
        string m_supplimentFormula = null;
        /// <summary>
        /// Null whenever the formula is null, empty or whitespace; Suppliment reads that as no
        /// add-on.
        /// </summary>
        Expression m_supplimentExpression = null;
        #region сериализация

        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            // Only the formula text is stored; the setter rebuilds the expression when the
            // constructor reads it back.
            info.AddValue("SupplimentFormula", this.SupplimentFormula);
        }
        public ISBNBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            this.SupplimentFormula = info.GetString("SupplimentFormula");
        }

        #endregion
        public ISBNBarcodeLabel() : base() { }

        public override Symbology Symbology
        {
            get { return Symbology.ISBN; }
        }

        public override string DefaultValue
        {
            get { return "'123456789'"; }
        }

        [Browsable(true), DisplayName("Дополнение"), Description("Формула дополнения")]
        [Editor(typeof(Common.Formula.FormulaEditor.FormulaUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string SupplimentFormula
        {
            get { return m_supplimentFormula; }
            set
            {
                if (value != m_supplimentFormula)
                {
                    string prevFormula = m_supplimentFormula;
                    m_supplimentFormula = value;
                    // Whitespace-only text counts as no formula; otherwise the expression is
                    // compiled and its function calls are offered to the shared
                    // Common.Formula.Functions handler.
                    if (!string.IsNullOrWhiteSpace(m_supplimentFormula))
                    {
                        m_supplimentExpression = new Expression(m_supplimentFormula);
                        m_supplimentExpression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
                    }
                    else m_supplimentExpression = null;

                    this.OnPropertyChanged("SupplimentFormula");
                    this.OnPropertyChangedEx("SupplimentFormula", prevFormula, value);
                    // Also announces the evaluated Suppliment property, passing the formula
                    // strings as old and new values.
                    this.OnPropertyChangedEx("Suppliment", prevFormula, value);
                }
            }
        }

        [Browsable(false)]
        string Suppliment
        {
            get
            {
                // A missing or unparsable formula, or a null or empty result, gives an empty
                // string; exceptions from evaluation reach the caller of Draw.
                if (m_supplimentExpression == null) return string.Empty;
                if (m_supplimentExpression.HasErrors()) return string.Empty;

                try
                {
                    object result = m_supplimentExpression.Evaluate();
                    if (result == null || string.IsNullOrEmpty(result.ToString())) return string.Empty;
                    return result.ToString();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public override void Draw(int? dpi)
        {
            ZintNet.ZintNetLib bc = new ZintNet.ZintNetLib();
            bc.SupplementMessage = Suppliment;
            bc.ElementXDimension = Utils.GetContraDelta().Width;
            bc.Multiplier = Multiplier;
            bc.TextVisible = ShowText;
            bc.Font = TextFont;
            bc.BarcodeHeight = BarcodeHeight;
            bc.EncodingMode = ZintNet.EncodingMode.Standard;
            // A blank formula is replaced by the default and stored, before Value is read.
            if (string.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
            string resultData = Value;
            // Encoding comes before GetSize, which measures the finished symbol.
            bc.CreateBarcode(Symbology, resultData);

            Size barcodeSize = Utils.GetSize(bc, dpi);
            Bitmap bitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi != null) bitmap.SetResolution(dpi.Value, dpi.Value);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                bc.DrawBarcode(g, new PointF(0, 0));
            }
            Image = bitmap.ImageToByteArray(ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
