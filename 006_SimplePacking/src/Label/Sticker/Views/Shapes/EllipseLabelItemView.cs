/*
 * Draws an ellipse label item and lets the user resize it. Height and Width are bound to the model
 * through the shared converter and LineWidth is bound without one; the pen used by Paint is
 * rebuilt whenever LineWidth changes. BeginResize and EndResize block the size bindings during an
 * interactive resize and then bring them back in step. HackProperties uses its own descriptor
 * table, so Height, LineWidth and Width get wrapped descriptors alongside X, Y and Directiontest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Common;
using Common.Label;

namespace SimplePacking.Label.Sticker.Views.Shapes
{
    public class EllipseLabelItemView : BaseLabelItemView, IChangeSizeble
    {
        /// <summary>
        /// Starts at -1, outside the [0, 200] range the setter allows, so the first assignment
        /// always differs from it and creates the pen.
        /// </summary>
        private int m_lineWidth = -1;
        private Pen m_pen;
        private int m_height = -1;
        private int m_width = -1;
        public override string ItemType
        {
            get
            {
                return @"Элемент Эллипс";
            }
        }

        /// <summary>
        /// Only the size bindings are kept; the LineWidth binding is created in the constructor but
        /// not stored.
        /// </summary>
        private readonly List<TwoWayPropertyBinding> m_sizeBindings = new List<TwoWayPropertyBinding>();

        public EllipseLabelItemView(Project project, EllipseLabelItem ellipseLabelItem) : base(project, ellipseLabelItem)
        {
            m_sizeBindings.AddRange(new[] 
            {
                TwoWayPropertyBinding.Bind(ellipseLabelItem, "Height", this, "Height", Converter).RefreshTarget(),
                TwoWayPropertyBinding.Bind(ellipseLabelItem, "Width", this, "Width", Converter).RefreshTarget(),
            });

            TwoWayPropertyBinding.Bind(ellipseLabelItem, "LineWidth", this, "LineWidth").RefreshTarget();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The pen is disposed only on an explicit Dispose; when called from the finalizer it
            // is just dropped.
            if (disposing && m_pen != null)
            {
                m_pen.Dispose();
            }
            m_pen = null;
        }

        public void BeginResize()
        {
            m_sizeBindings.ForEach(x => x.Block = true);
        }

        public void EndResize()
        {
            // Unblocks first so that RefreshSource runs on live bindings; unlike a move, a resize
            // opens no history macro here.
            m_sizeBindings.ForEach(x => x.Block = false);
            m_sizeBindings.ForEach(x => x.RefreshSource());
        }

        public override RectangleF Bounds
        {
            get
            {
                // Adds the line width twice to each dimension: Width 100, Height 40 and LineWidth
                // 3 give a 106 by 46 rectangle at (X, Y).
                return new RectangleF(new PointF(X, Y), new SizeF(Width + LineWidth * 2, Height + LineWidth * 2));
            }
        }

        /// <summary>
        /// Smallest width a resize may reach; hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public int MinWidth
        {
            get
            {
                return 10;
            }
        }

        [Browsable(false)]
        public int MinHeight
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Per-class table for this HackProperties override. The override does not call the base
        /// version, so the X, Y and Directiontest entries are repeated here.
        /// </summary>
        private static readonly Dictionary<string, DisplayNamePropertyDescriptor> m_descriptors = new Dictionary<string, DisplayNamePropertyDescriptor>()
        {
            { "Height", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(EllipseLabelItemView))["Height"]) },
            { "LineWidth", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(EllipseLabelItemView))["LineWidth"]) },
            { "Width", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(EllipseLabelItemView))["Width"]) },
            { "X", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["X"]) },
            { "Y", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["Y"]) },
            { "Directiontest", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["Directiontest"]) },
        };

        [Description("Толщина линии")]
        [DisplayName("Толщина линии, мм")]
        public int LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                // Clamped to [0, 200]: 250 becomes 200 and -5 becomes 0.
                int good = Math.Max(Math.Min(value, 200), 0);
                if (m_lineWidth == good) return;
                m_lineWidth = good;
                if (m_pen != null)
                {
                    m_pen.Dispose();
                }
                // Inset alignment keeps the stroke inside the ellipse's rectangle. The old pen is
                // disposed before the new one is made, so only one pen is held at a time.
                m_pen = new Pen(Color.Black, m_lineWidth)
                {
                    Alignment = PenAlignment.Inset
                };
                OnPropertyChanged("LineWidth");
            }
        }

        [DisplayName("Ширина, мм")]
        [Description("Ширина ограничивающего прямоугольника")]
        public int Width
        {
            get
            {
                return m_width;
            }
            set
            {
                // Clamped to [-2000, 2000]; unlike X, this limit does not depend on the parent
                // control.
                int good = Math.Max(Math.Min(value, 2000), -2000);
                if (good == m_width) return;
                m_width = good;
                OnPropertyChanged("Width");
            }
        }

        [DisplayName("Высота, мм")]
        [Description("Высота ограничивающего прямоугольника")]
        public int Height
        {
            get
            {
                return m_height;
            }
            set
            {
                int good = Math.Max(Math.Min(value, 2000), -2000);
                if (good == m_height) return;
                m_height = good;
                OnPropertyChanged("Height");
            }
        }

        public override void Paint(Graphics graphics)
        {
            // Draws the outline inside Bounds with the pen built by the LineWidth setter.
            graphics.DrawEllipse(m_pen, Bounds);
        }

        public override PropertyDescriptorCollection HackProperties(PropertyDescriptorCollection properties)
        {
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in properties)
            {
                if (m_descriptors.ContainsKey(property.Name))
                {
                    descriptors.Add(m_descriptors[property.Name]);
                }
                else
                {
                    descriptors.Add(property);
                }
            }
            return new PropertyDescriptorCollection(descriptors.ToArray(), true);
        }

        public static void ChangeScales()
        {
            
        }
    }
}
