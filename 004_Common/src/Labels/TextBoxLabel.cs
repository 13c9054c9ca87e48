/*
 * A serializable text label whose text comes from an NCalc formula and whose look lives in the
 * base class's Appearance: colours, font, border and text alignment. The Formula setter compiles
 * the expression, and Invalidate later evaluates it and writes the result into Content. Alignment
 * presents one TextAlignment value over the separate horizontal and vertical appearance settings,
 * and three private helpers convert between the two forms. Serialization saves formula, colours,
 * alignment, shape Id, border width and both font objects. The restoring constructor reads them
 * back under the same names and tolerates failures on the two fonts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using DevExpress.Diagram.Core;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using NCalc;
using Formula = Common.Formula;
using Common.Formula.FormulaEditor;
using Common.Utils;
using System.Linq;
using Common.Fonts;
using Melvania.Logs;
using Common.Formula;

namespace Common.Labels
{
    
	[Serializable()]
    public class TextBoxLabel : BaseShapeLabel
    {
        /// <summary>
        /// Formula text; it stays null until first set.
        /// </summary>
        private string m_formula;
			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				if ((info == null))
				{
					throw new ArgumentNullException("info");
				}

				// Every name written here is read by the serialization constructor, so renaming
				// one on either side breaks restoring saved labels.
				info.AddValue("Formula", this.Formula);
        info.AddValue("ForeColor", this.Appearance.ForeColor);
info.AddValue("BackColor", this.Appearance.BackColor);
// Alignment is saved as the combined TextAlignment value, not as its two separate parts.
info.AddValue("Alignment", Alignment);
// A null shape is saved with a null Id.
info.AddValue("Id", ShapeTextBoxLabel == null ? null : ShapeTextBoxLabel.Id);
info.AddValue("BorderWidth", BorderWidth);
// Both FontEx and Font are saved; if either fails to restore, the failure is only logged.
info.AddValue("FontEx", this.FontEx);

info.AddValue("Font", this.Font);
						base.GetObjectData(info, context);
				}

            /// <summary>
            /// Saved and restored with the label; its setter stores the value without raising any
            /// events.
            /// </summary>
            private FontEx m_fontEx = new FontEx();

            /// <summary>
            /// Cached colour choice, which the ForeColor getter refreshes from Appearance and the
            /// setter uses to detect a change and report the old choice.
            /// </summary>
            private LabelItemColorEnum m_foreColor = LabelItemColorEnum.Black;

            public TextBoxLabel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
            {
                if ((info == null))
                {
                    throw new ArgumentNullException("info");
                }
                // Set through the property so the expression is compiled again after restore.
                this.Formula = info.GetString("Formula");
                this.Appearance.ForeColor = (System.Drawing.Color)info.GetValue("ForeColor", this.Appearance.ForeColor.GetType());
                this.Appearance.BackColor = (System.Drawing.Color)info.GetValue("BackColor", this.Appearance.BackColor.GetType());
                // The Alignment setter splits the saved value back into its horizontal and
                // vertical parts.
                Alignment = (DevExpress.XtraPrinting.TextAlignment)info.GetValue("Alignment", Alignment.GetType());
string shapeId = (string)info.GetString("Id");
// A shape Id with no match in Utils.ShapeDescriptions() leaves the label without a shape.
ShapeTextBoxLabel = Utils.ShapeDescriptions().FirstOrDefault(x => x.Id == shapeId);
                // Border colour is not saved, so every restored label gets a black border.
                this.Appearance.BorderColor = System.Drawing.Color.Black;

                // Assigning through BorderWidth raises change events only when the saved width
                // differs from the current one.
                this.BorderWidth = info.GetInt32("BorderWidth");

                try
                {
                    // GetValue throws for a missing or unreadable entry; the exception is logged
                    // and the current value is kept.
                    this.FontEx = (FontEx)info.GetValue("FontEx", this.FontEx.GetType());
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                try
                {
                   // Same handling as FontEx: a failure keeps the current Appearance.Font.
                   this.Font = (System.Drawing.Font)info.GetValue("Font", this.Font.GetType());
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }


            /// <summary>
            /// New labels get a transparent fill, black text, a black border colour and a border
            /// width of zero.
            /// </summary>
            public TextBoxLabel()
        {
            this.Appearance.BackColor = System.Drawing.Color.Transparent;          
            this.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Appearance.BorderSize = 0;
            this.Appearance.BorderColor = System.Drawing.Color.Black;
        }

        private NCalc.Expression m_expression;
        [Browsable(true), DisplayName("Формула"), Description("Формула по которой вычисляется значение текстового поля"), Editor(typeof(FormulaUIEditor), typeof(UITypeEditor))]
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

                    // A fresh expression is built per change, with the custom functions attached;
                    // Content itself is rewritten only by Invalidate.
                    m_expression = new NCalc.Expression(m_formula);
                    m_expression.EvaluateFunction += Functions.EvaluateFunction;

                    OnPropertyChanged("Formula");
                    this.OnPropertyChangedEx("Formula", oldValue, value);
                    // A Content notification is raised because the text depends on the formula,
                    // even though its value changes only on the next Invalidate.
                    OnPropertyChanged("Content");
                }
            }
        }

        [Browsable(true), DisplayName("Шрифт"), Description("Шрифт текста")]
        public System.Drawing.Font Font
        {
            get
            {
                return this.Appearance.Font;
      

            }
            set
            {
                // Fonts are compared field by field (family name, size, style, unit, GDI charset
                // and vertical flag), so an equal but distinct Font instance raises no events;
                // value must not be null.
                if (
                          value.FontFamily.Name.Equals(this.Appearance.Font.FontFamily.Name) &&
                          value.Size == this.Appearance.Font.Size &&
                          value.Style == this.Appearance.Font.Style &&
                          value.Unit == this.Appearance.Font.Unit &&
                          value.GdiCharSet == this.Appearance.Font.GdiCharSet &&

                          value.GdiVerticalFont == this.Appearance.Font.GdiVerticalFont
                      )
                    return;

                Font oldFontEx = this.Appearance.Font;

                this.Appearance.Font = value;

                OnPropertyChanged("Font");
                this.OnPropertyChangedEx("Font", oldFontEx, value);

            }
        }

        [Browsable (false)]
        public Fonts.FontEx FontEx
        {
            get
            {
                return m_fontEx;
            }
            set
            {
                m_fontEx = value;
              
            }
        }

        [Browsable(true), DisplayName("Цвет текста"), Description("Цвет текста. Может быть белый и черный"), TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public LabelItemColorEnum ForeColor
        {
            // Maps the actual appearance colour to the enum and re-syncs m_foreColor; any colour
            // other than white, black or transparent reads as Transparent without updating the
            // field.
            get
            {
                if (this.Appearance.ForeColor == Color.White)
                {
                    m_foreColor = LabelItemColorEnum.White;
                    return LabelItemColorEnum.White;
                }
                else if (this.Appearance.ForeColor == Color.Black)
                {
                    m_foreColor = LabelItemColorEnum.Black;
                    return LabelItemColorEnum.Black;
                }
                else if (this.Appearance.ForeColor == Color.Transparent)
                {
                    m_foreColor = LabelItemColorEnum.Transparent;
                    return LabelItemColorEnum.Transparent;
                }
                else
                    return LabelItemColorEnum.Transparent;
            }
            set
            {
                // Change detection uses the cached m_foreColor, not the current appearance colour.
                if (value != m_foreColor)
                {
                    LabelItemColorEnum oldForeColor = m_foreColor;
                    m_foreColor = value;

                    // A value outside these three cases updates the cached field but leaves the
                    // appearance colour unchanged.
                    switch(m_foreColor)
                    {
                        case LabelItemColorEnum.White:
                            this.Appearance.ForeColor = System.Drawing.Color.White;
                            break;
                        case LabelItemColorEnum.Black:
                            this.Appearance.ForeColor = System.Drawing.Color.Black;
                            break;
                        case LabelItemColorEnum.Transparent:
                            this.Appearance.ForeColor = System.Drawing.Color.Transparent;
                            break;
                    }

                  

                    OnPropertyChanged("ForeColor");
                    this.OnPropertyChangedEx("ForeColor", oldForeColor, value);
                }
            }
        }

        /// <summary>
        /// Maps the nine combinations of horizontal Near/Center/Far and vertical Top/Center/Bottom
        /// to TextAlignment; any other combination falls back to TopLeft.
        /// </summary>
        private DevExpress.XtraPrinting.TextAlignment HVAlignmebtToTextAlignment()
        {
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Near &&
                this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Top)
                return DevExpress.XtraPrinting.TextAlignment.TopLeft;
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Center &&
               this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Top)
                return DevExpress.XtraPrinting.TextAlignment.TopCenter;
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Far &&
               this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Top)
                return DevExpress.XtraPrinting.TextAlignment.TopRight;
            // Середина
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Near &&
                this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Center)
                return DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Center &&
               this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Center)
                return DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Far &&
               this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Center)
                return DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // Низ
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Near &&
                this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Bottom)
                return DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Center &&
               this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Bottom)
                return DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            if (this.Appearance.TextOptions.HAlignment == DevExpress.Utils.HorzAlignment.Far &&
               this.Appearance.TextOptions.VAlignment == DevExpress.Utils.VertAlignment.Bottom)
                return DevExpress.XtraPrinting.TextAlignment.BottomRight;
            return DevExpress.XtraPrinting.TextAlignment.TopLeft;
        }

        /// <summary>
        /// Works from the enum name: for example, MiddleRight contains neither "Left" nor "Center",
        /// so it gives Far.
        /// </summary>
        private DevExpress.Utils.HorzAlignment TextAlignmentToHAlignment(DevExpress.XtraPrinting.TextAlignment textAlignment)
        {
            if (textAlignment.ToString().Contains("Left"))
            {
                return DevExpress.Utils.HorzAlignment.Near;
            }
            else
                if (textAlignment.ToString().Contains("Center"))
            {
                return DevExpress.Utils.HorzAlignment.Center;
            }
            else
                return DevExpress.Utils.HorzAlignment.Far;
        }

        /// <summary>
        /// Example: BottomCenter contains neither "Top" nor "Middle", so it gives Bottom; checking
        /// for "Middle" rather than "Center" keeps the horizontal word Center from matching.
        /// </summary>
        private DevExpress.Utils.VertAlignment TextAlignmentToVAlignment(DevExpress.XtraPrinting.TextAlignment textAlignment)
        {
            if (textAlignment.ToString().Contains("Top"))
            {
                return DevExpress.Utils.VertAlignment.Top;
            }
            else
                    if (textAlignment.ToString().Contains("Middle"))
            {
                return DevExpress.Utils.VertAlignment.Center;
            }
            else
                return DevExpress.Utils.VertAlignment.Bottom;
        }

        /// <summary>
        /// Recomputes Content from the formula. A label whose Formula was never set shows nothing.
        /// </summary>
        public void Invalidate()
        {
            // m_expression stays null until Formula is first set to something other than its
            // initial null.
            if (m_expression == null)
            {
                Content = string.Empty;
            }
            else if (m_expression.HasErrors())
            {
                // Syntax errors show a fixed message in place of the text.
                Content = "Есть ошибки в формуле";
            }
            else
            {
                // Evaluation uses the attached custom functions, and the result's ToString becomes
                // the text; for example, the formula 1+2 gives "3".
                object result = m_expression.Evaluate();
                Content = result.ToString();
            }
        }


        [Browsable(true), DisplayName("Выравнивание"), Description("Выравнивание текста по горизонтали и вертикали")]
        public DevExpress.XtraPrinting.TextAlignment Alignment
        {
            get
            {
                return HVAlignmebtToTextAlignment();
            }
            set
            {
                DevExpress.Utils.HorzAlignment oldhAlign = this.Appearance.TextOptions.HAlignment;
                DevExpress.Utils.VertAlignment oldvAlign = this.Appearance.TextOptions.VAlignment;

                // Example: BottomRight gives Far and Bottom.
                var newhAlign = TextAlignmentToHAlignment(value);
                var newvAlign = TextAlignmentToVAlignment(value);


                // Nothing happens when both parts already match.
                if((newhAlign == this.Appearance.TextOptions.HAlignment && newvAlign == this.Appearance.TextOptions.VAlignment ))
                    return;

                this.Appearance.TextOptions.HAlignment = newhAlign;
                this.Appearance.TextOptions.VAlignment = newvAlign;

              

                // Listeners get one plain event for Alignment and two extended events, one per
                // part, each with its old and new value.
                OnPropertyChanged("Alignment");
                this.OnPropertyChangedEx("HorzAlignment", oldhAlign, newhAlign);
                this.OnPropertyChangedEx("VertAlignment", oldvAlign, newvAlign);
            }
        }


        /// <summary>
        /// Direct access to the horizontal part; unlike Alignment, writing it raises no change
        /// events.
        /// </summary>
        [Browsable(false)]
        public DevExpress.Utils.HorzAlignment HorzAlignment
        {
            get
            {
                return this.Appearance.TextOptions.HAlignment;
            }
            set
            {
                this.Appearance.TextOptions.HAlignment = value;
            }
        }

        /// <summary>
        /// Direct access to the vertical part; writing it raises no change events.
        /// </summary>
        [Browsable(false)]
        public DevExpress.Utils.VertAlignment VertAlignment
        {
            get
            {
                return this.Appearance.TextOptions.VAlignment;
            }
            set
            {
                this.Appearance.TextOptions.VAlignment = value;
            }
        }


        /// <summary>
        /// Фигура (тип)
        /// </summary>
        [Browsable(true), DisplayName("Тип фигуры"), Description("Тип фигуры текстового поля")]
        public DevExpress.Diagram.Core.ShapeDescription ShapeTextBoxLabel
        {
            get { return this.Shape; }
            set
            {
                // Descriptions are compared by reference, so the same description raises no
                // events.
                if (value != this.Shape)
                {
                    ShapeDescription oldShape = this.Shape;
                    this.Shape = value;

                    
                    OnPropertyChanged("ShapeTextBoxLabel");
                    this.OnPropertyChangedEx("ShapeTextBoxLabel", oldShape, value);
                }
            }
        }
        /// <summary>
        /// Ширина рамки
        /// </summary>
        [Browsable(true), DisplayName("Рамка"), Description("Толщина рамки")]
        public Int32 BorderWidth
        {
            get { return this.Appearance.BorderSize; }
            set
            {
                // Writing the current width again raises no events.
                if (value != this.Appearance.BorderSize)
                {
                    Int32 oldBorderWidth = this.Appearance.BorderSize;
                    this.Appearance.BorderSize = value;



                    OnPropertyChanged("BorderWidth");
                    this.OnPropertyChangedEx("BorderWidth", oldBorderWidth, value);
                }
            }
        }
    }
}
