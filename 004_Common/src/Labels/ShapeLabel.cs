/*
 * A serializable shape label with a selectable predefined shape, a fill colour and a border width.
 * Only the shape's Id is saved. On restore the Id is looked up again among
 * Utils.ShapeDescriptions(), so a restored shape is either a member of that list or null. The
 * property setters raise both the plain and the extended change notifications, and only when the
 * value actually differs.
 */
using Common.Utils;
using DevExpress.Diagram.Core;
using System;
using System.ComponentModel;
using System.Linq;

namespace Common.Labels
{
    
	[Serializable()]
    public class ShapeLabel : BaseShapeLabel
    {
			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				if ((info == null))
				{
					throw new ArgumentNullException("info");
				}

        info.AddValue("BackColor", this.Appearance.BackColor);
// A null Id on restore matches only a listed description whose own Id is null.
info.AddValue("Id", Shape == null ? null : Shape.Id);
info.AddValue("BorderWidth", BorderWidth);
						base.GetObjectData(info, context);
				}


            public ShapeLabel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
            {
                if ((info == null))
                {
                    throw new ArgumentNullException("info");
                }
                this.Appearance.BackColor = (System.Drawing.Color)info.GetValue("BackColor", this.Appearance.BackColor.GetType());
string shapeId = (string)info.GetString("Id");
// FirstOrDefault yields null when no listed description has the saved Id, which leaves the label
// without a shape.
ShapeShapeLabel = Utils.ShapeDescriptions().FirstOrDefault(x => x.Id == shapeId);
                // Border colour is not saved; it is always black after a restore. BorderWidth is
                // saved and is read back here.
                this.Appearance.BorderColor = System.Drawing.Color.Black;
                this.Appearance.BorderSize = info.GetInt32("BorderWidth");
            }


            public ShapeLabel() : base()
		{
            // New labels start with a transparent fill and a black border one unit wide; a
            // restored label takes its fill and border width from the saved data.
            this.Appearance.BackColor = System.Drawing.Color.Transparent;          
            this.Appearance.BorderSize = 1;
            this.Appearance.BorderColor = System.Drawing.Color.Black;
        }

        [Browsable(true), DisplayName("Тип фигуры"), Description("Тип фигуры")]
        public DevExpress.Diagram.Core.ShapeDescription ShapeShapeLabel
        {
            get { return this.Shape ; }
            set
            {
                // Descriptions are compared by reference, so assigning the same description again
                // raises no events.
                if (value != this.Shape)
                {
                    ShapeDescription oldShape = this.Shape;
                    this.Shape = value;

                    // The events carry the name Shape, not the name of this property.
                    OnPropertyChanged("Shape");
                    this.OnPropertyChangedEx("Shape", oldShape, value);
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
