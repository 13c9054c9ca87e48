/*
 * Turns a label's data formula and an optional NCalc composite-message formula into a truncated
 * DataBar barcode, stored as BMP bytes in Image. The composite formula setter caches a parsed
 * Expression, which the private CompositeMessage getter evaluates on each read. Draw converts that
 * message with Utils.ConvertBarcodeDataToGS1, hands it and the label's size and text settings to a
 * new ZintNetLib, and renders the barcode onto a white bitmap. Both serialization methods use the
 * same two keys, and loading assigns through the setters so the Expression is rebuilt.
 */
using Common.Formula;
using Common.Formula.FormulaEditor;
using Common.Utils;
using NCalc;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class DatabarTruncatedBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Stores the mode and the formula text under keys that must match the serialization
        /// constructor. The parsed Expression is not stored.
        /// </summary>
        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue("CompositeMode", this.CompositeMode);
            info.AddValue("CompositeMessageFormula", this.CompositeMessageFormula);
        }

        /// <summary>
        /// The setters run on load, so the Expression is rebuilt and change events fire. A null
        /// formula leaves the Expression null, because the setter's equality check returns early.
        /// </summary>
        public DatabarTruncatedBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // The default-valued field provides the enum type that GetValue converts to.
            this.CompositeMode = (CompositeMode)info.GetValue("CompositeMode", this.CompositeMode.GetType());
            this.CompositeMessageFormula = info.GetString("CompositeMessageFormula");
        }

        public DatabarTruncatedBarcodeLabel() : base()
        {
        }

        public override Symbology Symbology
        {
            get { return Symbology.DatabarTruncated; }
        }

        private CompositeMode m_compositeMode;

        [Browsable(true)]
        [DisplayName(@"Режим")]
        [Description("Композитный режим")]
        public CompositeMode CompositeMode
        {
            get { return m_compositeMode; }

            set
            {
                // No notification is raised when the value does not change.
                if (value == m_compositeMode)
                {
                    return;
                }

                var oldValue = m_compositeMode;
                m_compositeMode = value;
                OnPropertyChanged("CompositeMode");
                OnPropertyChangedEx("CompositeMode", oldValue, value);
            }
        }

        private string m_compositeMessageFormula;
        /// <summary>
        /// The parsed formula, or null for null, empty or whitespace text.
        /// </summary>
        private Expression m_compositeMessageExpression;

        [Browsable(true)]
        [DisplayName(@"Композитная часть")]
        [Description("Композитная часть")]
        [Editor(typeof(FormulaUIEditor), typeof(UITypeEditor))]
        public string CompositeMessageFormula
        {
            get { return m_compositeMessageFormula; }
            set
            {
                // Same text means the cached Expression is kept.
                if (value == m_compositeMessageFormula)
                    return;

                var oldValue = m_compositeMessageFormula;
                m_compositeMessageFormula = value;

                if (!string.IsNullOrWhiteSpace(m_compositeMessageFormula))
                {
                    m_compositeMessageExpression = new Expression(m_compositeMessageFormula);
                    // Unknown function names in the formula are resolved by
                    // Functions.EvaluateFunction when Evaluate runs.
                    m_compositeMessageExpression.EvaluateFunction += Functions.EvaluateFunction;
                }
                else
                {
                    m_compositeMessageExpression = null;
                }

                OnPropertyChanged("CompositeMessageFormula");
                OnPropertyChangedEx("CompositeMessageFormula", oldValue, value);

                // Flags the evaluated message as possibly changed, but passes the formula strings
                // as the values.
                OnPropertyChangedEx("CompositeMessage", oldValue, value);
            }
        }

        /// <summary>
        /// Empty when there is no Expression, when parsing failed, or when the result is null or
        /// empty text; otherwise the result as a string. The formula is evaluated again on each
        /// read.
        /// </summary>
        [Browsable(false)]
        private string CompositeMessage
        {
            get
            {
                if (m_compositeMessageExpression == null)
                {
                    return string.Empty;
                }

                if (m_compositeMessageExpression.HasErrors())
                {
                    return string.Empty;
                }

                try
                {
                    var value = m_compositeMessageExpression.Evaluate();

                    if (value == null || string.IsNullOrEmpty(value.ToString()))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return value.ToString();
                    }
                }
                catch (Exception)
                {
                    // Errors from evaluation are rethrown unchanged and reach Draw's caller.
                    throw;
                }
            }
        }

        public override string DefaultValue
        {
            get { return @"'0112345678901'"; }
        }


        public override void Draw(int? dpi)
        {
            // A new zint object is configured on every call.
            var zintLib = new ZintNetLib();
            zintLib.ElementXDimension = Utils.GetContraDelta().Width;
            zintLib.Multiplier = Multiplier;
            zintLib.TextVisible = ShowText;
            zintLib.Font = TextFont;
            zintLib.BarcodeHeight = BarcodeHeight;


            // The quoted DefaultValue replaces a blank formula and stays as the label's Formula
            // afterwards.
            if (string.IsNullOrWhiteSpace(Formula))
            {
                Formula = DefaultValue;
            }

            var value = Value;


            // The composite part is applied only when the message is non-blank. Each of the two
            // reads evaluates the formula.
            if (!string.IsNullOrWhiteSpace(CompositeMessage))
            {
                zintLib.CompositeMode = CompositeMode;
                zintLib.CompositeMessage = Utils.ConvertBarcodeDataToGS1(CompositeMessage);
            }

            // The data from Value is passed on without GS1 conversion.
            value = Value;

            // A zint error here propagates out of Draw, leaving Image unchanged.
            zintLib.CreateBarcode(Symbology, value);


            // The pixel size comes from the zint settings and the dpi.
            var size = Utils.GetSize(zintLib, dpi);
            var image = new Bitmap(size.Width, size.Height);

            if (dpi != null)
                image.SetResolution(dpi.Value, dpi.Value);

            using (Graphics graphics = Graphics.FromImage(image))
            {
                // Filled white because a new Bitmap is transparent.
                graphics.Clear(Color.White);
                zintLib.DrawBarcode(graphics, new PointF(0, 0));
            }

            // The BMP bytes are stored, and the Bitmap is disposed after the copy.
            Image = image.ImageToByteArray(ImageFormat.Bmp);
            image.Dispose();


        }
    }
}
