/*
 * Renders an EAN-8 label, optionally with an add-on and a composite component, into BMP bytes
 * stored in Image. The supplement and composite message are kept as formula text for serialization
 * and compiled into NCalc expressions whenever they are set. The two private getters evaluate
 * those expressions at draw time. Draw copies the layout settings and evaluated texts onto a fresh
 * ZintNet encoder, encodes Value, measures the result for the requested dpi and paints it on a
 * white bitmap.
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
using DevExpress.Diagram.Core;
using NCalc;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class EAN8BarcodeLabel : BarcodeLabel
    {
        CompositeMode m_compositeMode;
        string m_supplimentFormula = null;
        Expression m_supplimentExpression = null;
        string m_compositeMessageFormula = null;
        Expression m_compositeMessageExpression = null;
                #region сериализация

        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            // Keys must match the ones read in the deserialization constructor below; the compiled
            // expressions are not stored and are rebuilt from these strings.
            info.AddValue("CompositeMode", this.CompositeMode);
            info.AddValue("SupplimentFormula", this.SupplimentFormula);
            info.AddValue("CompositeMessageFormula", this.CompositeMessageFormula);
        }
        public EAN8BarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Values go back through the property setters, so the formula setters recompile their
            // expressions and notifications fire. GetType on the still-default field yields the
            // CompositeMode enum type, since a boxed enum keeps its type.
            this.CompositeMode = (CompositeMode)info.GetValue("CompositeMode", this.CompositeMode.GetType());
            this.SupplimentFormula = info.GetString("SupplimentFormula");
            this.CompositeMessageFormula = info.GetString("CompositeMessageFormula");
        }

        #endregion
        public EAN8BarcodeLabel() : base() { }

        public override Symbology Symbology
        {
            get { return Symbology.EAN8; }
        }

        [Browsable(true), DisplayName("Режим"), Description("Композитный режим")]
        public CompositeMode CompositeMode
        {
            get { return m_compositeMode; }
            set
            {
                if (value != m_compositeMode)
                {
                    CompositeMode prevCompositeMode = m_compositeMode;
                    m_compositeMode = value;
                    this.OnPropertyChanged("CompositeMode");
                    this.OnPropertyChangedEx("CompositeMode", prevCompositeMode, value);
                }
            }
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
                    if (!string.IsNullOrWhiteSpace(m_supplimentFormula))
                    {
                        // Compiled once here and reused on every evaluation; function calls in the
                        // formula are offered to the shared Common.Formula.Functions handler.
                        m_supplimentExpression = new Expression(m_supplimentFormula);
                        m_supplimentExpression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
                    }
                    else m_supplimentExpression = null;

                    this.OnPropertyChanged("SupplimentFormula");
                    this.OnPropertyChangedEx("SupplimentFormula", prevFormula, value);
                    // A third notification names the evaluated Suppliment property, though the old
                    // and new values passed are the formula strings, not evaluated texts.
                    this.OnPropertyChangedEx("Suppliment", prevFormula, value);
                }
            }
        }

        [Browsable(false)]
        string Suppliment
        {
            get
            {
                // No formula and a formula that failed to parse both give an empty supplement, so
                // no add-on text reaches the encoder; exceptions raised during evaluation
                // propagate to the caller of Draw.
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

        [Browsable(true), DisplayName("Композитная часть"), Description("Композитная часть")]
        [Editor(typeof(Common.Formula.FormulaEditor.FormulaUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string CompositeMessageFormula
        {
            get { return m_compositeMessageFormula; }
            set
            {
                if (value != m_compositeMessageFormula)
                {
                    string prevFormula = m_compositeMessageFormula;
                    m_compositeMessageFormula = value;
                    if (!string.IsNullOrWhiteSpace(m_compositeMessageFormula))
                    {
                        m_compositeMessageExpression = new Expression(m_compositeMessageFormula);
                        m_compositeMessageExpression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
                    }
                    else m_compositeMessageExpression = null;

                    this.OnPropertyChanged("CompositeMessageFormula");
                    this.OnPropertyChangedEx("CompositeMessageFormula", prevFormula, value);
                    this.OnPropertyChangedEx("CompositeMessage", prevFormula, value);
                }
            }
        }

        [Browsable(false)]
        string CompositeMessage
        {
            get
            {
                // Same rules as Suppliment: a missing or unparsable formula, or a null or empty
                // result, gives an empty string, and evaluation exceptions propagate.
                if (m_compositeMessageExpression == null) return string.Empty;
                if (m_compositeMessageExpression.HasErrors()) return string.Empty;
                try
                {
                    object result = m_compositeMessageExpression.Evaluate();
                    if (result == null || string.IsNullOrEmpty(result.ToString())) return string.Empty;
                    return result.ToString();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public override string DefaultValue
        {
            // Seven digits in single quotes, a string literal in the formula syntax; seven is the
            // data length of EAN-8, whose eighth digit is the check digit.
            get { return "'1234567'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNet.ZintNetLib bc = new ZintNet.ZintNetLib();
            bc.CompositeMode = CompositeMode;
            // The raw composite text is set first; the block below replaces it with the
            // GS1-converted form when it is non-blank.
            bc.CompositeMessage = CompositeMessage;
            bc.SupplementMessage = Suppliment;
            bc.ElementXDimension = Utils.GetContraDelta().Width;
            bc.Multiplier = Multiplier;
            bc.TextVisible = ShowText;
            bc.Font = TextFont;
            bc.BarcodeHeight = BarcodeHeight;
            bc.EncodingMode = ZintNet.EncodingMode.Standard;
            // A blank formula is replaced by the default and stored back, so the label keeps
            // '1234567' after its first draw; Value is read only after that.
            if (string.IsNullOrWhiteSpace(Formula)) Formula = DefaultValue;
            string resultData = Value;
            // The getter evaluates the expression again on each read; a blank result leaves the
            // empty text set above in place.
            if (!string.IsNullOrWhiteSpace(CompositeMessage))
            {
                bc.CompositeMode = CompositeMode;
                bc.CompositeMessage = Utils.ConvertBarcodeDataToGS1(CompositeMessage);
            }
            // Encoding has to happen before GetSize, which is given the encoder and the dpi to
            // measure the finished symbol.
            bc.CreateBarcode(Symbology, resultData);

            Size barcodeSize = Utils.GetSize(bc, dpi);
            Bitmap bitmap = new Bitmap(barcodeSize.Width, barcodeSize.Height);
            if (dpi != null) bitmap.SetResolution(dpi.Value, dpi.Value);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // A new bitmap starts fully transparent, so clearing to white gives the bars a
                // solid background.
                g.Clear(Color.White);
                bc.DrawBarcode(g, new PointF(0, 0));
            }
            // The image is kept as BMP bytes, so the bitmap can be disposed right after.
            Image = bitmap.ImageToByteArray(ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
