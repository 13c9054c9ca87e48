/*
 * Turns a label's data formula and an optional NCalc composite-message formula into a stacked
 * DataBar Expanded barcode, kept as BMP bytes in Image. The composite formula is parsed once, in
 * its setter, into a cached Expression. The private CompositeMessage getter evaluates that
 * Expression each time it is read. Draw converts both texts with Utils.ConvertBarcodeDataToGS1,
 * sets up a new ZintNetLib with the label's size, text and segment settings, and paints onto a
 * white bitmap. Serialization writes and reads the same three keys, and the constructor assigns
 * through the setters so the Expression is rebuilt. If zint rejects the data, Draw logs the error
 * and encodes the default data instead.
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
    public class DatabarExpandedStackedBarcodeLabel : BarcodeLabel
    {
        /// <summary>
        /// Only this class's three extra settings are written here. The key strings must match the
        /// ones the serialization constructor reads. The parsed Expression is not stored, because
        /// it is rebuilt from the formula text.
        /// </summary>
        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue("CompositeMode", this.CompositeMode);
            info.AddValue("ExpandedStackedSegements", this.ExpandedStackedSegements);
            info.AddValue("CompositeMessageFormula", this.CompositeMessageFormula);
        }

        /// <summary>
        /// Values are assigned through the properties, not the fields, so the
        /// CompositeMessageFormula setter rebuilds the cached Expression, and each assignment
        /// raises change notifications. A stored null formula equals the field's initial null, so
        /// the setter returns early and the Expression stays null.
        /// </summary>
        public DatabarExpandedStackedBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // GetType on the still-default field gives GetValue the enum type to convert to,
            // before any real value has been assigned.
            this.CompositeMode = (CompositeMode)info.GetValue("CompositeMode", this.CompositeMode.GetType());
            this.ExpandedStackedSegements = (ExpandedStackedSegements)info.GetValue("ExpandedStackedSegements", this.ExpandedStackedSegements.GetType());
            this.CompositeMessageFormula = info.GetString("CompositeMessageFormula");
        }

        public DatabarExpandedStackedBarcodeLabel() : base()
        {
        }

        public override Symbology Symbology
        {
            get { return Symbology.DatabarExpandedStacked; }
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
                // An equal value returns early, so assigning the same value raises no
                // notifications.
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
        /// This is the parsed form of m_compositeMessageFormula. It is null whenever the formula is
        /// null, empty or whitespace, and CompositeMessage reads it when the barcode is drawn.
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
                // Unchanged text keeps the existing Expression and sends no duplicate
                // notifications.
                if (value == m_compositeMessageFormula)
                    return;

                var oldValue = m_compositeMessageFormula;
                m_compositeMessageFormula = value;

                if (!string.IsNullOrWhiteSpace(m_compositeMessageFormula))
                {
                    m_compositeMessageExpression = new Expression(m_compositeMessageFormula);
                    // Attaches the project's function handler, so functions NCalc does not know
                    // are resolved through Functions.EvaluateFunction when Evaluate runs.
                    m_compositeMessageExpression.EvaluateFunction += Functions.EvaluateFunction;
                }
                else
                {
                    m_compositeMessageExpression = null;
                }

                OnPropertyChanged("CompositeMessageFormula");
                OnPropertyChangedEx("CompositeMessageFormula", oldValue, value);

                // Signals that the evaluated message may have changed. The old and new values
                // passed are the formula strings, not evaluated messages.
                OnPropertyChangedEx("CompositeMessage", oldValue, value);
            }
        }

        /// <summary>
        /// Returns an empty string when there is no Expression, when NCalc reports a parse error,
        /// or when evaluation gives null or empty text; otherwise it returns the result's ToString.
        /// The Expression is evaluated again on every read.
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
                    // Evaluation errors, such as a failing custom function, are rethrown unchanged
                    // and propagate out of Draw.
                    throw;
                }
            }
        }
        private ExpandedStackedSegements m_expandedStackedSegements;

        [Browsable(true)]
        [DisplayName(@"Число сегментов")]
        [Description("Число сегментов")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public ExpandedStackedSegements ExpandedStackedSegements
        {
            get { return m_expandedStackedSegements; }

            set
            {
                if (value == m_expandedStackedSegements)
                {
                    return;
                }

                var oldValue = m_expandedStackedSegements;
                m_expandedStackedSegements = value;
                OnPropertyChanged("ExpandedStackedSegements");
                OnPropertyChangedEx("ExpandedStackedSegements", oldValue, value);
            }
        }

        public override string DefaultValue
        {
            get { return @"'0112345678901234'"; }
        }


        public override void Draw(int? dpi)
        {
            // A new zint object is made on each call, so no settings carry over from a previous
            // draw.
            var zintLib = new ZintNetLib();
            zintLib.ElementXDimension = Utils.GetContraDelta().Width;
            zintLib.Multiplier = Multiplier;
            zintLib.TextVisible = ShowText;
            zintLib.Font = TextFont;
            zintLib.BarcodeHeight = BarcodeHeight;
            // The enum's integer value is doubled before it reaches zint. For example, a member
            // whose underlying value is 3 sets DatabarExpandedSegments to 6.
            zintLib.DatabarExpandedSegments = (int)ExpandedStackedSegements * 2;


            // An empty formula is replaced by DefaultValue, which is quoted so that NCalc
            // evaluates it as a string literal. This assignment changes the label's stored
            // Formula, not just this draw.
            if (string.IsNullOrWhiteSpace(Formula))
            {
                Formula = DefaultValue;
            }

            var value = Value;


            // Mode and message reach zint only when the message has text; otherwise zint's own
            // composite settings stay as they are. The getter runs twice here, so the formula is
            // evaluated twice.
            if (!string.IsNullOrWhiteSpace(CompositeMessage))
            {
                zintLib.CompositeMode = CompositeMode;
                zintLib.CompositeMessage = Utils.ConvertBarcodeDataToGS1(CompositeMessage);
            }

            // The main data is read through Value again and converted to GS1 form before it is
            // encoded.
            value = Utils.ConvertBarcodeDataToGS1(Value);


            try
            {
                zintLib.CreateBarcode(Symbology, value);
            }
            catch (ZintNetDLLException ex)
            {
                Melvania.Logs.Logger.Error(ex);
                // The fallback uses DefaultValue with its single quotes removed, because here it
                // is passed as raw data rather than evaluated as a formula. An exception from this
                // second call is not caught.
                zintLib.CreateBarcode(Symbology, Utils.ConvertBarcodeDataToGS1(DefaultValue.Replace("'", string.Empty)));
            }






            // The bitmap size comes from the configured zint object and the requested dpi.
            var size = Utils.GetSize(zintLib, dpi);
            var image = new Bitmap(size.Width, size.Height);

            if(dpi != null)
                image.SetResolution(dpi.Value, dpi.Value);

            using (Graphics graphics = Graphics.FromImage(image))
            {
                // A new Bitmap starts transparent, so it is filled white before the bars are
                // drawn.
                graphics.Clear(Color.White);
                zintLib.DrawBarcode(graphics, new PointF(0, 0));
            }

            // Only the BMP bytes are kept, so the Bitmap is disposed once they are taken.
            Image = image.ImageToByteArray(ImageFormat.Bmp);
            image.Dispose();


        }
    }
}
