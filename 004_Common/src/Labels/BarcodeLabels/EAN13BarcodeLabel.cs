/*
 * Renders an EAN-13 label with ZintNet, optionally with an add-on supplement and a GS1 composite
 * component whose texts come from their own formulas. Each formula string is compiled into an
 * NCalc Expression in its setter, with the shared Functions.EvaluateFunction handler attached. The
 * private Suppliment and CompositeMessage getters evaluate those expressions on every read.
 * Serialization stores the composite mode and the two formula strings, and the constructor assigns
 * them through the setters, which rebuilds the expressions. Draw evaluates both texts, applies the
 * composite settings only when a message exists, and retries with the default digits if the
 * encoder rejects the data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Common.Formula;
using Common.Formula.FormulaEditor;
using NCalc;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Логика BarcodeLabel класса EAN13BarcodeLabel.
    /// </summary>
    [Serializable()]
    public class EAN13BarcodeLabel : BarcodeLabel
    {
        #region Размер параметры конструкторы

        /// <summary>
        /// The Expression fields are derived from the formula strings and are set only by the two
        /// formula setters. Null means no formula, which the getters turn into an empty text.
        /// </summary>
        private CompositeMode m_compositeMode;
        private string m_supplimentFormula;
        private Expression m_supplimentExpression = null;
        private string m_compositeMessageFormula;
        private Expression m_compositeMessageExpression = null;

        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            // Only the formula strings are saved, not their compiled expressions.
            info.AddValue("CompositeMode", CompositeMode);
            info.AddValue("SupplimentFormula", SupplimentFormula);
            info.AddValue("CompositeMessageFormula", CompositeMessageFormula);
        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public EAN13BarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            // A null formula read back equals the null field, so the setter returns early and its
            // expression stays null.
            CompositeMode = (CompositeMode)info.GetValue("CompositeMode", this.CompositeMode.GetType());
            SupplimentFormula = info.GetString("SupplimentFormula");
            CompositeMessageFormula = info.GetString("CompositeMessageFormula");
        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public EAN13BarcodeLabel() : base()
        {
        }


        #endregion

        #region Поля и Свойства

        /// <summary>
        /// Тип штриход кода
        /// </summary>
        public override ZintNet.Symbology Symbology
        {
            get
            {
                return ZintNet.Symbology.EAN13;
            }
        }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        public override string DefaultValue
        {
            // Twelve digits in single quotes, so the formula yields them as a string. The fallback
            // in Draw strips the quotes.
            get { return "'261234500000'"; }
        }

        /// <summary>
        /// Для машинного чтения кодов.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Композитный режим")]
        [Description("Композитный режим")]
        public CompositeMode CompositeMode
        {
            get
            {
                return m_compositeMode;
            }

            set
            {
                if (value == m_compositeMode)
                {
                    return;
                }
                // CCC is refused silently: the previous mode stays and no event fires.
                if (value == CompositeMode.CCC)
                {
                    return;
                }

                CompositeMode oldValue = m_compositeMode;
                m_compositeMode = value;

                OnPropertyChanged("CompositeMode");
                OnPropertyChangedEx("CompositeMode", oldValue, value);
            }
        }

        /// <summary>
        /// Дополнение.
        /// </summary>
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
                {
                    return;
                }

                string oldValue = m_supplimentFormula;
                m_supplimentFormula = value;

                // A null or whitespace formula removes the expression, so Suppliment then returns
                // an empty string.
                if (!String.IsNullOrWhiteSpace(m_supplimentFormula))
                {
                    m_supplimentExpression = new NCalc.Expression(m_supplimentFormula);
                    // Custom functions named in the formula are handled by
                    // Functions.EvaluateFunction when the expression is evaluated.
                    m_supplimentExpression.EvaluateFunction += Functions.EvaluateFunction;
                }
                else
                {
                    m_supplimentExpression = null;
                }

                OnPropertyChanged("SupplimentFormula");
                OnPropertyChangedEx("SupplimentFormula", oldValue, value);
                // This second event names the computed Suppliment, but it carries the formula
                // strings as old and new values, not evaluated texts.
                OnPropertyChangedEx("Suppliment", oldValue, value);
            }
        }

        [Browsable(false)]
        string Suppliment   // считаем что это только рендер
        {
            get
            {
                if (m_supplimentExpression == null)
                {
                    return String.Empty;
                }

                // HasErrors reports a formula NCalc could not parse. Such a formula yields an
                // empty text instead of an exception.
                if (m_supplimentExpression.HasErrors())
                {
                    return String.Empty;
                }
                try
                {
                    // Evaluation runs anew on every read. The formula '12' returns the string 12,
                    // and a numeric result such as 5 becomes "5" through ToString. Any exception
                    // from evaluation is rethrown unchanged.
                    object v1 = m_supplimentExpression.Evaluate();
                    if (v1 == null)
                    {
                        return String.Empty;
                    }
                    if (String.IsNullOrEmpty(v1.ToString()))
                    {
                        return String.Empty;
                    }
                    return v1.ToString();
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Текст в шприход-коде.
        /// </summary>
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
                {
                    return;
                }

                string oldValue = m_compositeMessageFormula;
                m_compositeMessageFormula = value;

                if (!String.IsNullOrWhiteSpace(m_compositeMessageFormula))
                {
                    m_compositeMessageExpression = new NCalc.Expression(m_compositeMessageFormula);
                    m_compositeMessageExpression.EvaluateFunction += Functions.EvaluateFunction;
                }
                else
                {
                    m_compositeMessageExpression = null;
                }

                OnPropertyChanged("CompositeMessageFormula");
                OnPropertyChangedEx("CompositeMessageFormula", oldValue, value);
                // As with the supplement, the extra event for CompositeMessage carries formula
                // strings rather than evaluated text.
                OnPropertyChangedEx("CompositeMessage", oldValue, value);
            }
        }

        [Browsable(false)]
        string CompositeMessage
        {
            get
            {
                if (m_compositeMessageExpression == null)
                {
                    return String.Empty;
                }

                // Same rules as Suppliment: no expression, a parse error, a null result or an
                // empty result all give an empty string, and evaluation errors propagate.
                if (m_compositeMessageExpression.HasErrors())
                {
                    return String.Empty;
                }
                try
                {
                    object v1 = m_compositeMessageExpression.Evaluate();
                    if (v1 == null)
                    {
                        return String.Empty;
                    }
                    if (String.IsNullOrEmpty(v1.ToString()))
                    {
                        return String.Empty;
                    }
                    return v1.ToString();
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
        }

        #endregion



        #region Методы

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();

            // The supplement is evaluated first, so a formula that throws aborts Draw before any
            // encoder setting or Image changes.
            zint.SupplementMessage = Suppliment;

            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = Multiplier;
            zint.TextVisible = ShowText;
            zint.Font = TextFont;
            zint.BarcodeHeight = BarcodeHeight;

            zint.EncodingMode = ZintNet.EncodingMode.Standard;
            if (String.IsNullOrWhiteSpace(Formula))
            {
                Formula = DefaultValue;
            }

            // The main value is passed as it is. Only the composite text goes through the GS1
            // conversion.
            string value = Value;

            // The getter evaluates the expression again for the assignment below, so it runs twice
            // per draw. When the message is blank, the encoder keeps its own composite mode and
            // CompositeMode is ignored.
            if (!String.IsNullOrWhiteSpace(CompositeMessage))
            {
                zint.CompositeMode = CompositeMode;
                zint.CompositeMessage = Utils.ConvertBarcodeDataToGS1(CompositeMessage);
            }

            try
            {
                zint.CreateBarcode(Symbology, value);
            }
            catch (ZintNetDLLException ex)
            {
                // The retry keeps the supplement and composite settings on the encoder, so only
                // the main digits change. If the retry fails as well, the exception propagates
                // without being logged.
                zint.CreateBarcode(Symbology, DefaultValue.Replace("'", string.Empty));
                Melvania.Logs.Logger.Error(ex);
            }

            Size s = Utils.GetSize(zint, dpi);
            // The using block disposes the bitmap, and Image is assigned only after drawing
            // succeeds.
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
