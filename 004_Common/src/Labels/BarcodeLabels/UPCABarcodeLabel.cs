/*
 * Renders a UPC-A label whose main digits come from Formula and which can also carry a supplement
 * and a composite component, each written as its own formula. The SupplimentFormula and
 * CompositeMessageFormula setters compile their text into NCalc expressions that call back into
 * Functions.EvaluateFunction; the private Suppliment and CompositeMessage getters evaluate them
 * when Draw asks. Draw applies CompositeMode only when the composite text is non-blank.
 * GetObjectDataEx and the serialization constructor save and restore the three settings under
 * matching keys.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Common.Formula;
using Common.Formula.FormulaEditor;
using NCalc;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class UPCABarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Passed to the engine only when CompositeMessage evaluates to non-blank text.
        /// </summary>
        CompositeMode m_compositeMode;

        string m_supplimentFormula;
        /// <summary>
        /// Compiled form of m_supplimentFormula; null while that text is null or whitespace, and
        /// replaced only by the SupplimentFormula setter.
        /// </summary>
        Expression m_supplimentExpression;

        string m_compositeMessageFormula;
        /// <summary>
        /// Compiled form of m_compositeMessageFormula, following the same null-for-blank rule.
        /// </summary>
        Expression m_compositeMessageExpression;
        
        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Only the formula texts are saved; the Expression objects are rebuilt on load because
            // the constructor assigns through the setters.
            info.AddValue("CompositeMode", this.CompositeMode);
            info.AddValue("SupplimentFormula", this.SupplimentFormula);
            info.AddValue("CompositeMessageFormula", this.CompositeMessageFormula);
        }

        public UPCABarcodeLabel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // GetType on the current field only supplies the enum type for the lookup. Assigning
            // through the property raises change notifications when the stored mode differs from
            // the default.
            this.CompositeMode = (CompositeMode)info.GetValue("CompositeMode", this.CompositeMode.GetType());
            // Going through the setter, not the field, is what recreates m_supplimentExpression
            // from the restored text.
            this.SupplimentFormula = info.GetString("SupplimentFormula");
            
            this.CompositeMessageFormula = info.GetString("CompositeMessageFormula");
        }

        public UPCABarcodeLabel()
            : base()
        { }

        public override Symbology Symbology
        {
            get { return Symbology.UPCA; }
        }

        [Browsable(true)]
        [DisplayName("Режим")]
        [Description("Композитный режим")]
        public CompositeMode CompositeMode
        {
            get
            {
                return m_compositeMode;
            }
            set
            {
                // An unchanged value returns early, so no notifications are raised.
                if (value == m_compositeMode)
                    return;
                var pre = m_compositeMode;

                m_compositeMode = value;
                
                OnPropertyChanged("CompositeMode");
                OnPropertyChangedEx("CompositeMode", pre, value);
            }
        }

        [Browsable(true)]
        [DisplayName("Дополнение")]
        [Description("Формула дополнения")]
        [Editor(typeof(FormulaUIEditor), typeof(UITypeEditor))]
        public string SupplimentFormula
        {
            get
            {
                return m_supplimentFormula;
            }
            set
            {
                if (value == m_supplimentFormula)
                    return;

                var pre = m_supplimentFormula;

                m_supplimentFormula = value;
                // Whitespace-only text counts as no supplement: the expression is cleared and
                // Suppliment will return an empty string.
                if (!string.IsNullOrWhiteSpace(m_supplimentFormula))
                {
                    m_supplimentExpression = new Expression(m_supplimentFormula);
                    // Function calls that NCalc cannot resolve by itself are passed to
                    // Functions.EvaluateFunction through this handler.
                    m_supplimentExpression.EvaluateFunction += new EvaluateFunctionHandler(Functions.EvaluateFunction);
                }
                else
                {
                    m_supplimentExpression = null;
                }
                
                OnPropertyChanged("SupplimentFormula");
                OnPropertyChangedEx("SupplimentFormula", pre, value);
                // The Suppliment notification carries the old and new formula texts, not evaluated
                // results.
                OnPropertyChangedEx("Suppliment", pre, value);
            }
        }

        [Browsable(false)]
        string Suppliment
        {
            get
            {
                // No expression or a parse error gives an empty string; otherwise the result's
                // ToString is returned, e.g. the formula '05' gives 05 and 1+1 gives 2.
                if (m_supplimentExpression == null)
                    return string.Empty;

                if (m_supplimentExpression.HasErrors())
                    return string.Empty;

                try
                {
                    var result = m_supplimentExpression.Evaluate();
                    if (result == null || string.IsNullOrEmpty(result.ToString()))
                        return string.Empty;

                    return result.ToString();
                }
                catch (Exception)
                {
                    // Evaluation errors are rethrown unchanged, so a failing formula stops Draw.
                    throw;
                }
            }
        }

        [Browsable(true)]
        [DisplayName("Композитная часть")]
        [Description("Композитная часть")]
        [Editor(typeof(FormulaUIEditor), typeof(UITypeEditor))]
        public string CompositeMessageFormula
        {
            get
            {
                return m_compositeMessageFormula;
            }
            set
            {
                if (value == m_compositeMessageFormula)
                    return;

                var pre = m_compositeMessageFormula;

                m_compositeMessageFormula = value;
                if (!string.IsNullOrWhiteSpace(m_compositeMessageFormula))
                {
                    m_compositeMessageExpression = new Expression(m_compositeMessageFormula);
                    m_compositeMessageExpression.EvaluateFunction += new EvaluateFunctionHandler(Functions.EvaluateFunction);
                }
                else
                {
                    m_compositeMessageExpression = null;
                }

                OnPropertyChanged("CompositeMessageFormula");
                OnPropertyChangedEx("CompositeMessageFormula", pre, value);
                OnPropertyChangedEx("CompositeMessage", pre, value);
            }
        }

        [Browsable(false)]
        string CompositeMessage
        {
            get
            {
                // Same rules as Suppliment: empty for a missing or unparseable expression or an
                // empty result, and evaluation errors propagate.
                if (m_compositeMessageExpression == null)
                    return string.Empty;

                if (m_compositeMessageExpression.HasErrors())
                    return string.Empty;

                try
                {
                    var result = m_compositeMessageExpression.Evaluate();
                    if (result == null || string.IsNullOrEmpty(result.ToString()))
                        return string.Empty;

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
            // Eleven digits in a quoted literal, used by Draw when Formula is blank.
            get { return "'12345678912'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNet.ZintNetLib zintEngine = new ZintNet.ZintNetLib();
            // The supplement is evaluated first; an empty string reaches the engine when there is
            // none.
            zintEngine.SupplementMessage = Suppliment;
            zintEngine.ElementXDimension = Utils.GetContraDelta().Width;
            zintEngine.Multiplier = Multiplier;
            zintEngine.TextVisible = ShowText;
            zintEngine.Font = TextFont;
            zintEngine.BarcodeHeight = BarcodeHeight;

            zintEngine.EncodingMode = ZintNet.EncodingMode.Standard;

            // After the first Draw of a blank label, Formula keeps this default.
            if (string.IsNullOrWhiteSpace(Formula))
                Formula = DefaultValue;
            var correctValue = Value;

            // CompositeMessage is evaluated twice here, once for the test and once for the
            // conversion, so its formula runs twice per Draw.
            if (!string.IsNullOrWhiteSpace(CompositeMessage))
            {
                zintEngine.CompositeMode = CompositeMode;
                // The evaluated text goes through Utils.ConvertBarcodeDataToGS1 before it reaches
                // the engine.
                zintEngine.CompositeMessage = Utils.ConvertBarcodeDataToGS1(CompositeMessage);
            }

            zintEngine.CreateBarcode(Symbology, correctValue);

            System.Drawing.Size size = Utils.GetSize(zintEngine, dpi);

            // The pixel size comes from Utils.GetSize; a given dpi is set on both axes.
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
