/*
 * A serializable label that keeps its picture as a byte array in the base class's Image, either
 * set directly or computed from a formula. The Formula setter compiles an NCalc expression and
 * attaches the shared custom functions. Draw later evaluates that expression and stores the
 * resulting bytes. When a dpi is given, Draw then re-encodes the picture as BMP at that
 * resolution. GetObjectData and the serialization constructor write and read Formula and Image
 * under matching names.
 */
using Common.Formula;
using Common.Formula.FormulaEditor;
using Common.Utils;
using DevExpress.Diagram.Core;
using NCalc;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Text;


namespace Common.Labels
{
	[Serializable()]
    public class ImageLabel: BaseImageLabel
    {
        /// <summary>
        /// Backing field for Formula; it is null until a formula is set, and Draw treats null or
        /// blank text as no formula.
        /// </summary>
        private string m_formula;
			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				if ((info == null))
				{
					throw new ArgumentNullException("info");
				}

				// These names must match the ones the serialization constructor reads back.
				info.AddValue("Formula", this.Formula);
				info.AddValue("Image", this.Image);
						base.GetObjectData(info, context);
			}


			public ImageLabel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
			{
				if ((info == null))
				{
					throw new ArgumentNullException("info");
				}
				// Assigning through the property, not the field, also rebuilds m_expression, so a
				// restored label can be drawn from its formula.
				this.Formula = info.GetString("Formula");
				this.Image = (System.Byte[])info.GetValue("Image", typeof(System.Byte[]));
			}
			public ImageLabel() : base()
			{
			}
        /// <summary>
        /// Compiled form of m_formula, rebuilt by the Formula setter; Draw evaluates it only when
        /// the formula text is not blank.
        /// </summary>
        private NCalc.Expression m_expression;
        [Browsable(true), DisplayName("Формула"), Description("Формула по которой вычисляется значение поля изображения"), Editor(typeof(FormulaUIEditor), typeof(UITypeEditor))]
        public string Formula
        {
            get
            {
                return m_formula;
            }
            set
            {
                if (value != m_formula)
                {
                    string oldValue = m_formula;
                    m_formula = value;

                    // A new expression is built on each change, and the custom function handler is
                    // attached so formulas can call the functions in Functions.
                    m_expression = new NCalc.Expression(m_formula);
                    m_expression.EvaluateFunction += Functions.EvaluateFunction;

                    // Two notifications go out: the plain property-changed event and an extended
                    // one that carries the old and new values.
                    OnPropertyChanged("Formula");
                    this.OnPropertyChangedEx("Formula", oldValue, value);
                }
            }
        }

        [Browsable(true), DisplayName("Изображение"), Description("Изображение")]
        public Image ImageImageLabel
        {
            get
            {
                return Utils.ImageFromByteArray(this.Image);
            }
            set
            {
                // The incoming image is copied into a Bitmap, converted to another pixel format
                // and stored as BMP bytes; both temporary bitmaps are disposed on leaving.
                using (var bmp = new Bitmap(value))
                {
                    using (var rBmp = Utils.ConvertImageToBitPerPixelFormat(bmp))
                    {
                        var imgBytes = Utils.ImageToByteArray(rBmp, ImageFormat.Bmp);

                        if (imgBytes == this.Image)
                            // Изменений нет
                            return;

                        // The old picture is decoded before Image is overwritten, so the extended
                        // change event can report it.
                        var oldImage = Utils.ImageFromByteArray(this.Image);
                        this.Image = imgBytes;

                        OnPropertyChanged("ImageImageLabel");
                        OnPropertyChangedEx("ImageImageLabel", oldImage, Utils.ImageFromByteArray(this.Image));
                    }
                }
            }
        }

        /// <summary>
        /// Draw(null) still re-evaluates a formula but skips the resolution step.
        /// </summary>
        public override void Draw(int? dpi)
        {
            if (!string.IsNullOrWhiteSpace(m_formula))
            {
                // The formula must evaluate to a byte array; the cast throws for any other result
                // type.
                var value = (byte[])m_expression.Evaluate();

                // A result of one byte or fewer is not taken as a picture; a 16 by 16 white BMP is
                // stored in its place.
                if (value.Length > 1)
                {
                    this.Image = value;
                }
                else
                {
                    using (var rBmp = new Bitmap(16, 16))
                    using (var gr = Graphics.FromImage(rBmp))
                    {
                        gr.Clear(Color.White);
                        this.Image = Utils.ImageToByteArray(rBmp, ImageFormat.Bmp);
                    }


                }

            }

            // Example: Draw(300) decodes the stored bytes, copies them to a new bitmap, sets 300
            // by 300 dpi on it and stores it again as BMP.
            if (this.Image != null && this.Image.Length > 0 && dpi != null)
            {
                using (var bitmap = Utils.ImageFromByteArray(this.Image))
                using (var rBmp = new Bitmap(bitmap))
                {
                    rBmp.SetResolution(dpi.Value, dpi.Value);
                    this.Image = Utils.ImageToByteArray(rBmp, ImageFormat.Bmp);
                }
            }
        }
    }
}
