/*
 * Draws a straight-line label item from (X, Y) to an end point (X1, Y1). Besides the base
 * bindings, it binds X1 and Y1 through the shared converter and blocks or refreshes them together
 * with the base bindings during a move. It also binds LineWidth, whose setter rebuilds the pen.
 * Bounds gives degenerate lines a small extent so they still cover an area, and Width and Height
 * fit the line to the generic resize interface by moving the start point or changing the stroke
 * width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Common;
using Common.Label;

namespace SimplePacking.Label.Sticker.Views.Shapes
{
    public class LineLabelItemView : BaseLabelItemView, IChangeSizeble
    {
        /// <summary>
        /// Starts at -1, so the first LineWidth assignment always differs from it and creates the
        /// pen.
        /// </summary>
        private int m_lineWidth = -1;
        private Pen m_pen;
        private int m_x1 = -1;
        private int m_y1 = -1;


        /// <summary>
        /// Separate from the base class's private list of the same name; it holds the end-point
        /// bindings that BeginMove and EndMove handle here.
        /// </summary>
        private readonly List<TwoWayPropertyBinding> m_movingBindings = new List<TwoWayPropertyBinding>();
        private readonly List<TwoWayPropertyBinding> m_sizeBindings = new List<TwoWayPropertyBinding>();

        public LineLabelItemView(Project project, LineLabelItem lineLabelItem) : base(project, lineLabelItem)
        {
            m_movingBindings.AddRange(new[]
            {
                TwoWayPropertyBinding.Bind(lineLabelItem, "X1", this, "X1", Converter).RefreshTarget(),
                TwoWayPropertyBinding.Bind(lineLabelItem, "Y1", this, "Y1", Converter).RefreshTarget(), 
            });

            TwoWayPropertyBinding.Bind(lineLabelItem, "LineWidth", this, "LineWidth").RefreshTarget();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && m_pen != null)
            {
                m_pen.Dispose();
            }
            m_pen = null;
        }

        public override RectangleF Bounds
        {
            get
            {
                // Single point: a 2 by 2 box at (X, Y). Both endpoints at (5,5) give (5, 5, 2, 2).
                if (X == X1 && Y == Y1)
                {
                    var x1 = X;
                    var x2 = X1 + 2;
                    var y2 = Y1 + 2; 
                    var y1 = Y;

                    return new RectangleF(new PointF(Math.Min(x1, x2), Math.Min(y1,y2)), new SizeF(Math.Abs(x1 - x2), Math.Abs(y1 - y2)));
                }

                // Vertical line: the width is padded to 2. A line from (10,0) to (10,30) gives
                // (10, 0, 2, 30).
                if (X == X1 && Y != Y1)
                {
                    var x1 = X;
                    var x2 = X1 + 2;
                    return new RectangleF(new PointF(Math.Min(x1, x2), Math.Min(Y, Y1)), new SizeF(Math.Abs(x1 - x2), Math.Abs(Y - Y1)));
                }

                // Horizontal line: the height is padded to 2. A line from (0,7) to (20,7) gives
                // (0, 7, 20, 2).
                if(Y == Y1 && X != X1)
                {

                    var y1 = Y;
                    var y2 = Y1 + 2;
                    return new RectangleF(new PointF(Math.Min(X, X1), Math.Min(y1, y2)), new SizeF(Math.Abs(X - X1), Math.Abs(y1 - y2)));
                }


                // General case: the rectangle is normalised so its corner takes the smaller
                // coordinates. Endpoints (0,10) and (10,0) give (0, 0, 10, 10). No case includes
                // the line width.
                return new RectangleF(new PointF(Math.Min(X, X1), Math.Min(Y, Y1)), new SizeF(Math.Abs(X - X1), Math.Abs(Y - Y1)));
            }
        }

        public override string ItemType
        {
            get
            {
                return "Элемент Линия";
            }
        }

        public override void Paint(Graphics graphics)
        {
            // Drawn between the actual endpoints. For example, endpoints
            // (0,10) and (10,0) are drawn as (0,10) to (10,0).
            graphics.DrawLine(m_pen, X, Y, X1, Y1);
        }

        /// <summary>
        /// Per-class descriptor table, used instead of the base table because this HackProperties
        /// override does not call the base version.
        /// </summary>
        private static readonly Dictionary<string, DisplayNamePropertyDescriptor> m_descriptors = new Dictionary<string, DisplayNamePropertyDescriptor>()
        {
            { "X1", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(LineLabelItemView))["X1"]) },
            { "LineWidth", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(LineLabelItemView))["LineWidth"]) },
            { "Y1", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(LineLabelItemView))["Y1"]) },
            { "X", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["X"]) },
            { "Y", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["Y"]) },
            { "Directiontest", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["Directiontest"]) },
        };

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

        [Description("Координата X конечной точки")]
        [DisplayName("X1, мм")]
        public int X1
        {
            get
            {
                return m_x1;
            }
            set
            {
                var good = Math.Max(Math.Min(value, 2000), -2000);
                if (good == m_x1) return;
                m_x1 = value;
                OnPropertyChanged("X1");
            }
        }

        [Description("Координата Y конечной точки")]
        [DisplayName("Y1, мм")]
        public int Y1
        {
            get
            {
                return m_y1;
            }
            set
            {
                // Clamped to [-2000, 2000], independent of the parent control.
                int good = Math.Max(Math.Min(value, 2000), -2000);
                if (good == m_y1) return;
                m_y1 = good;
                OnPropertyChanged("Y1");
            }
        }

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
                // Clamped to [0, 200]. The pen keeps the default centred alignment, unlike the
                // ellipse's inset pen, so half the stroke lies on each side of the line.
                int good = Math.Max(Math.Min(value, 200), 0);
                if (m_lineWidth == good) return;
                m_lineWidth = good;
                if (m_pen != null)
                {
                    m_pen.Dispose();
                }
                m_pen = new Pen(Color.Black, m_lineWidth);
                OnPropertyChanged("LineWidth");
            }
        }


        /// <summary>
        /// Signed horizontal span from the end point to the start point. Setting it moves X and
        /// keeps X1 fixed, so with X1 = 20 a width of 50 puts X at 70, subject to the clamping in
        /// X's setter.
        /// </summary>
        [Browsable(false)] 
        public int Width
        {
            get
            {
                return X - X1;
            }
            set
            {
                X = X1 + value;
            }
        }

        /// <summary>
        /// Mapped to the stroke width. Setting it also copies Y1 into Y, which makes the line
        /// horizontal.
        /// </summary>
        [Browsable(false)]
        public int Height
        {
            get
            {
                return LineWidth;
            }
            set
            {
                LineWidth = value;
                Y = Y1;
            }
        }

        [Browsable(false)]
        public int MinWidth
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// A resize may thin the line down to 1 but no further.
        /// </summary>
        [Browsable(false)]
        public int MinHeight
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The base runs first, opening the history macro and blocking its bindings; only then are
        /// the end-point bindings blocked.
        /// </summary>
        public override void BeginMove()
        {
            base.BeginMove();
            m_movingBindings.ForEach(x => x.Block = true);
        }

        /// <summary>
        /// base.EndMove runs first, so the base bindings are refreshed and the macro closed before
        /// the end-point bindings are unblocked and refreshed.
        /// </summary>
        public override void EndMove()
        {
            base.EndMove();
            m_movingBindings.ForEach(x => x.Block = false);
            m_movingBindings.ForEach(x => x.RefreshSource());
        }

        public void BeginResize()
        {
            m_sizeBindings.ForEach(x => x.Block = true);
        }

        public void EndResize()
        {
            m_sizeBindings.ForEach(x => x.Block = false);
            m_sizeBindings.ForEach(x => x.RefreshSource());
        }
    }
}
