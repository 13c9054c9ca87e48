/*
 * Describes a GS1 DataBar Expanded barcode label that can carry a composite part given by its own
 * NCalc formula. Setting CompositeMessageFormula compiles a new Expression hooked to
 * Functions.EvaluateFunction, or clears it for a blank formula. The private CompositeMessage
 * property evaluates that expression on each read. Draw converts both the main Value and any
 * non-empty composite message with Utils.ConvertBarcodeDataToGS1, sets the composite mode only
 * when a message exists, and stores the rendered white-background bitmap as BMP bytes in Image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Runtime.Serialization;

using NCalc;

using Common.Formula;

using ZintNet;
using ZintNet.SymbologyRendering;

using UITypeEditorFormula = System.Drawing.Design.UITypeEditor;

namespace Common.Labels.BarcodeLabels
{
	/// <summary>
	/// Databar Expanded
	/// </summary>
	[Serializable]
	public class DatabarExpandedBarcodeLabel : BarcodeLabel
    {
		#region Serialization
		public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
			{
				throw new ArgumentNullException("info");
			}

			info.AddValue("CompositeMode", this.CompositeMode);
			info.AddValue("CompositeMessageFormula", this.CompositeMessageFormula);
		}
		public DatabarExpandedBarcodeLabel(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
			if(info == null)
            {
				throw new ArgumentNullException("info");
            }

			// The mode is restored before the formula. Assigning the formula through its setter
			// also rebuilds the expression, so a loaded label can evaluate its composite part.
			this.CompositeMode = (CompositeMode)info.GetValue("CompositeMode", this.CompositeMode.GetType());
			this.CompositeMessageFormula = info.GetString("CompositeMessageFormula");
        }
		#endregion

		public DatabarExpandedBarcodeLabel()
			: base()
        {
        }


		public override Symbology Symbology
        {
            get { return Symbology.DatabarExpanded; }
        }

		#region CompositeMode
		private CompositeMode m_compositeMode;
		[Browsable(true)]
		[DisplayName("Режим")]
		[Description("Композитный режим")]
		public CompositeMode CompositeMode
		{
			get { return m_compositeMode; }
			set
			{
				if(value == m_compositeMode)
				{
					return;
				}

				CompositeMode old = m_compositeMode;
				m_compositeMode = value;

				this.OnPropertyChanged("CompositeMode");
				this.OnPropertyChangedEx("CompositeMode", old, value);
			}
		}
        #endregion

		#region Composite Part
		/// <summary>
		/// For Databars and Composite Part
		/// </summary>
		private String m_compositeMessageFormula;
		[Browsable(true)]
		[DisplayName("Композитная часть")]
		[Description("Композитная часть")]
		[Editor(typeof(Common.Formula.FormulaEditor.FormulaUIEditor), typeof(UITypeEditorFormula))]
		public String CompositeMessageFormula
		{
			get { return m_compositeMessageFormula; }
			set
			{
				if(value == m_compositeMessageFormula)
				{
					return;
				}
				String old = m_compositeMessageFormula;
				m_compositeMessageFormula = value;

				// A null, empty or whitespace formula leaves no expression, which CompositeMessage
				// turns into an empty string.
				if(!String.IsNullOrWhiteSpace(m_compositeMessageFormula))
				{
					this.m_compositeMessageExpression = new Expression(m_compositeMessageFormula);
					// Custom function names in the formula are resolved through
					// Functions.EvaluateFunction when the expression is evaluated.
					this.m_compositeMessageExpression.EvaluateFunction += new EvaluateFunctionHandler(Functions.EvaluateFunction);
				}
				else
				{
					this.m_compositeMessageExpression = null;
				}

				this.OnPropertyChanged("CompositeMessageFormula");
				this.OnPropertyChangedEx("CompositeMessageFormula", old, value);
				// A CompositeMessage change is raised too, since the message depends on the
				// formula; both events carry the old and new formula text.
				this.OnPropertyChangedEx("CompositeMessage", old, value);
			}
		}
		private Expression m_compositeMessageExpression;
		[Browsable(false)]
		private String CompositeMessage
		{
			get
			{
				if(this.m_compositeMessageExpression == null)
				{
					return String.Empty;
				}
				// Syntax errors yield an empty message instead of throwing, while errors thrown
				// during Evaluate reach the caller.
				if(this.m_compositeMessageExpression.HasErrors())
				{
					return String.Empty;
				}
				try
				{
					Object result = this.m_compositeMessageExpression.Evaluate();
					// A null result, or one whose text is empty, also gives an empty string.
					if(result == null || String.IsNullOrEmpty(result.ToString()))
					{
						return string.Empty;
					}
					return result.ToString();
				}
				catch (Exception)
				{
					throw;
				}
			}
		}
		#endregion

		public override string DefaultValue
        {
            get { return "'0112345678901234'"; }
        }

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = this.Multiplier;
            zint.TextVisible = this.ShowText;
            zint.Font = this.TextFont;
            zint.BarcodeHeight = this.BarcodeHeight;
            if (String.IsNullOrWhiteSpace(this.Formula))
            {
                this.Formula = DefaultValue;
            }
			String value = this.Value;
			// The property evaluates the formula each time it is read, so the composite formula
			// runs once for this test and again for the conversion. With a blank message, zint's
			// composite settings are left as created.
			if(!String.IsNullOrWhiteSpace(this.CompositeMessage))
			{
				zint.CompositeMode = this.CompositeMode;
				zint.CompositeMessage = Utils.ConvertBarcodeDataToGS1(this.CompositeMessage);
			}
			// The main data always goes through GS1 conversion here, whatever the composite
			// setting.
			value = Utils.ConvertBarcodeDataToGS1(this.Value);
			zint.CreateBarcode(this.Symbology, value);
			
            System.Drawing.Size size = Utils.GetSize(zint, dpi);
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            if (dpi != null)
            {
                bitmap.SetResolution(dpi.Value, dpi.Value);
            }
            using (Graphics gfx = Graphics.FromImage(bitmap))
            {
                gfx.Clear(Color.White);
                zint.DrawBarcode(gfx, new PointF(0, 0));
            }
            this.Image = Utils.ImageToByteArray(bitmap, ImageFormat.Bmp);
            bitmap.Dispose();
        }
    }
}
