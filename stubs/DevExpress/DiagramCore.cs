// Stand-in for DevExpress.Diagram.Core over System.Drawing: shape descriptions (geometric and SVG), stencils, measure units and diagram enums.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;

namespace DevExpress.Diagram.Core
{
    public enum CanvasSizeMode { None, AutoSize, Fill }

    public enum ItemsChangedAction { Added, Removed }

    public enum PrintExportMode { Page, Content }

    public enum ItemsActionSource { Direct, Keyboard, Mouse }

    /// <summary>A unit of the rulers: how many of it make one inch.</summary>
    public partial class MeasureUnit
    {
        public MeasureUnit(string name, double unitsPerInch)
        {
            Name = name;
            UnitsPerInch = unitsPerInch;
        }

        public string Name { get; }

        public double UnitsPerInch { get; }

        public override string ToString() => Name;
    }

    public static partial class MeasureUnits
    {
        public static readonly MeasureUnit Pixels = new MeasureUnit("Pixels", 96d);
        public static readonly MeasureUnit Inches = new MeasureUnit("Inches", 1d);
        public static readonly MeasureUnit Millimeters = new MeasureUnit("Millimeters", 25.4d);
    }

    /// <summary>Names of the stencils shown in the shapes panel.</summary>
    public partial class StencilCollection : List<string>
    {
        public StencilCollection() { }

        public StencilCollection(IEnumerable<string> stencils) : base(stencils) { }
    }

    /// <summary>A named group of shapes.</summary>
    public partial class DiagramStencil
    {
        public DiagramStencil(string id, string name, IEnumerable<ShapeDescription> shapes)
        {
            Id = id;
            Name = name;
            Shapes = new ReadOnlyCollection<ShapeDescription>(shapes.ToList());
        }

        public string Id { get; }

        public string Name { get; }

        public IList<ShapeDescription> Shapes { get; }
    }

    /// <summary>
    /// The outline of a shape: either a geometry built for the item's size, or an SVG picture stretched over the
    /// item's bounds.
    /// </summary>
    public sealed partial class ShapeDescription
    {
        private readonly Func<float, float, GraphicsPath> m_geometry;
        private readonly Svg.SvgDocument m_svgDocument;

        private ShapeDescription(string id, string name, Func<float, float, GraphicsPath> geometry, Svg.SvgDocument svgDocument)
        {
            Id = id;
            Name = name;
            m_geometry = geometry;
            m_svgDocument = svgDocument;
        }

        public string Id { get; }

        public string Name { get; }

        public bool IsSvg => m_svgDocument != null;

        internal static ShapeDescription Create(string id, Func<float, float, GraphicsPath> geometry) => new ShapeDescription(id, id, geometry, null);

        /// <summary>Reads an SVG picture from the stream; the stream may be closed afterwards.</summary>
        public static ShapeDescription CreateSvgShape(string shapeId, string name, Stream svgStream, bool isQuick = false,
            Func<string> getName = null, Func<string> getDescription = null, object parameters = null)
        {
            // The stub ignores isQuick, getName, getDescription and parameters, so the shape's
            // name is always the name argument. DevExpress instead takes the displayed name and
            // description from getName and getDescription when they are given.
            var document = Svg.SvgDocument.Open<Svg.SvgDocument>(svgStream);
            return new ShapeDescription(shapeId, name, null, document);
        }

        /// <summary>The outline for a shape of the given size, with its origin at 0,0.</summary>
        public GraphicsPath GetPath(float width, float height)
        {
            if (m_geometry != null)
                return m_geometry(width, height);
            var path = new GraphicsPath();
            path.AddRectangle(new RectangleF(0, 0, width, height));
            return path;
        }

        /// <summary>Draws the shape into bounds: the geometry filled and outlined, or the SVG picture stretched.</summary>
        public void Draw(Graphics graphics, RectangleF bounds, Color fill, Color stroke, float strokeWidth)
        {
            if (m_svgDocument != null)
            {
                var size = m_svgDocument.GetDimensions();
                if (size.Width <= 0 || size.Height <= 0 || bounds.Width <= 0 || bounds.Height <= 0)
                    return;
                var state = graphics.Save();
                graphics.TranslateTransform(bounds.X, bounds.Y);
                graphics.ScaleTransform(bounds.Width / size.Width, bounds.Height / size.Height);
                m_svgDocument.Draw(graphics);
                graphics.Restore(state);
                return;
            }

            using (var path = GetPath(bounds.Width, bounds.Height))
            using (var matrix = new Matrix())
            {
                matrix.Translate(bounds.X, bounds.Y);
                path.Transform(matrix);
                if (!fill.IsEmpty && fill.A > 0)
                {
                    using (var brush = new SolidBrush(fill))
                        graphics.FillPath(brush, path);
                }
                if (strokeWidth > 0 && !stroke.IsEmpty && stroke.A > 0)
                {
                    using (var pen = new Pen(stroke, strokeWidth))
                        graphics.DrawPath(pen, path);
                }
            }
        }

        public override string ToString() => Name;

        internal static GraphicsPath Polygon(float w, float h, params float[] unitPoints)
        {
            var points = new PointF[unitPoints.Length / 2];
            for (int i = 0; i < points.Length; i++)
                points[i] = new PointF(unitPoints[i * 2] * w, unitPoints[i * 2 + 1] * h);
            var path = new GraphicsPath();
            path.AddPolygon(points);
            return path;
        }

        internal static GraphicsPath Regular(float w, float h, int corners, float innerRatio = 0f)
        {
            int count = innerRatio > 0 ? corners * 2 : corners;
            var points = new float[count * 2];
            for (int i = 0; i < count; i++)
            {
                double angle = -Math.PI / 2 + i * 2 * Math.PI / count;
                float r = innerRatio > 0 && i % 2 == 1 ? innerRatio : 1f;
                points[i * 2] = (float)(0.5 + 0.5 * r * Math.Cos(angle));
                points[i * 2 + 1] = (float)(0.5 + 0.5 * r * Math.Sin(angle));
            }
            return Polygon(w, h, points);
        }

        internal static GraphicsPath Ellipse(float w, float h)
        {
            var path = new GraphicsPath();
            path.AddEllipse(0, 0, w, h);
            return path;
        }

        internal static GraphicsPath RoundRect(float w, float h, float radiusRatio)
        {
            float r = Math.Min(w, h) * radiusRatio;
            var path = new GraphicsPath();
            if (r <= 0)
            {
                path.AddRectangle(new RectangleF(0, 0, w, h));
                return path;
            }
            path.AddArc(0, 0, 2 * r, 2 * r, 180, 90);
            path.AddArc(w - 2 * r, 0, 2 * r, 2 * r, 270, 90);
            path.AddArc(w - 2 * r, h - 2 * r, 2 * r, 2 * r, 0, 90);
            path.AddArc(0, h - 2 * r, 2 * r, 2 * r, 90, 90);
            path.CloseFigure();
            return path;
        }
    }

    public static partial class BasicShapes
    {
        public static readonly ShapeDescription Rectangle = ShapeDescription.Create("Rectangle", (w, h) => ShapeDescription.Polygon(w, h, 0, 0, 1, 0, 1, 1, 0, 1));
        public static readonly ShapeDescription Ellipse = ShapeDescription.Create("Ellipse", ShapeDescription.Ellipse);
        public static readonly ShapeDescription Triangle = ShapeDescription.Create("Triangle", (w, h) => ShapeDescription.Polygon(w, h, 0.5f, 0, 1, 1, 0, 1));
        public static readonly ShapeDescription RightTriangle = ShapeDescription.Create("RightTriangle", (w, h) => ShapeDescription.Polygon(w, h, 0, 0, 1, 1, 0, 1));
        public static readonly ShapeDescription Diamond = ShapeDescription.Create("Diamond", (w, h) => ShapeDescription.Polygon(w, h, 0.5f, 0, 1, 0.5f, 0.5f, 1, 0, 0.5f));
        public static readonly ShapeDescription Pentagon = ShapeDescription.Create("Pentagon", (w, h) => ShapeDescription.Regular(w, h, 5));
        public static readonly ShapeDescription Hexagon = ShapeDescription.Create("Hexagon", (w, h) => ShapeDescription.Polygon(w, h, 0.25f, 0, 0.75f, 0, 1, 0.5f, 0.75f, 1, 0.25f, 1, 0, 0.5f));
        public static readonly ShapeDescription Octagon = ShapeDescription.Create("Octagon", (w, h) => ShapeDescription.Polygon(w, h, 0.3f, 0, 0.7f, 0, 1, 0.3f, 1, 0.7f, 0.7f, 1, 0.3f, 1, 0, 0.7f, 0, 0.3f));
        public static readonly ShapeDescription Parallelogram = ShapeDescription.Create("Parallelogram", (w, h) => ShapeDescription.Polygon(w, h, 0.25f, 0, 1, 0, 0.75f, 1, 0, 1));
        public static readonly ShapeDescription Trapezoid = ShapeDescription.Create("Trapezoid", (w, h) => ShapeDescription.Polygon(w, h, 0.25f, 0, 0.75f, 0, 1, 1, 0, 1));
        public static readonly ShapeDescription RoundedRectangle = ShapeDescription.Create("RoundedRectangle", (w, h) => ShapeDescription.RoundRect(w, h, 0.15f));
        public static readonly ShapeDescription Cross = ShapeDescription.Create("Cross", (w, h) => ShapeDescription.Polygon(w, h, 0.35f, 0, 0.65f, 0, 0.65f, 0.35f, 1, 0.35f, 1, 0.65f, 0.65f, 0.65f, 0.65f, 1, 0.35f, 1, 0.35f, 0.65f, 0, 0.65f, 0, 0.35f, 0.35f, 0.35f));
        public static readonly ShapeDescription Star5 = ShapeDescription.Create("Star5", (w, h) => ShapeDescription.Regular(w, h, 5, 0.4f));

        public static readonly DiagramStencil Stencil = new DiagramStencil("BasicShapes", "Basic Shapes",
            new[] { Rectangle, Ellipse, Triangle, RightTriangle, Diamond, Pentagon, Hexagon, Octagon, Parallelogram, Trapezoid, RoundedRectangle, Cross, Star5 });
    }

    public static partial class ArrowShapes
    {
        public static readonly ShapeDescription SimpleArrow = ShapeDescription.Create("SimpleArrow", (w, h) => ShapeDescription.Polygon(w, h, 0, 0.3f, 0.6f, 0.3f, 0.6f, 0, 1, 0.5f, 0.6f, 1, 0.6f, 0.7f, 0, 0.7f));
        public static readonly ShapeDescription SimpleDoubleArrow = ShapeDescription.Create("SimpleDoubleArrow", (w, h) => ShapeDescription.Polygon(w, h, 0, 0.5f, 0.3f, 0, 0.3f, 0.3f, 0.7f, 0.3f, 0.7f, 0, 1, 0.5f, 0.7f, 1, 0.7f, 0.7f, 0.3f, 0.7f, 0.3f, 1));
        public static readonly ShapeDescription Chevron = ShapeDescription.Create("Chevron", (w, h) => ShapeDescription.Polygon(w, h, 0, 0, 0.7f, 0, 1, 0.5f, 0.7f, 1, 0, 1, 0.3f, 0.5f));

        public static readonly DiagramStencil Stencil = new DiagramStencil("ArrowShapes", "Arrow Shapes", new[] { SimpleArrow, SimpleDoubleArrow, Chevron });
    }

    public static partial class DecorativeShapes
    {
        public static readonly ShapeDescription Star4 = ShapeDescription.Create("Star4", (w, h) => ShapeDescription.Regular(w, h, 4, 0.4f));
        public static readonly ShapeDescription Star6 = ShapeDescription.Create("Star6", (w, h) => ShapeDescription.Regular(w, h, 6, 0.55f));
        public static readonly ShapeDescription LightningBolt = ShapeDescription.Create("LightningBolt", (w, h) => ShapeDescription.Polygon(w, h, 0.4f, 0, 0.8f, 0, 0.55f, 0.4f, 0.85f, 0.4f, 0.2f, 1, 0.4f, 0.55f, 0.15f, 0.55f));

        public static readonly DiagramStencil Stencil = new DiagramStencil("DecorativeShapes", "Decorative Shapes", new[] { Star4, Star6, LightningBolt });
    }

    public static partial class SDLDiagramShapes
    {
        public static readonly ShapeDescription Start = ShapeDescription.Create("Start", (w, h) => ShapeDescription.RoundRect(w, h, 0.5f));
        public static readonly ShapeDescription Task = ShapeDescription.Create("Task", (w, h) => ShapeDescription.Polygon(w, h, 0, 0, 1, 0, 1, 1, 0, 1));
        public static readonly ShapeDescription OutputSignal = ShapeDescription.Create("OutputSignal", (w, h) => ShapeDescription.Polygon(w, h, 0, 0, 0.8f, 0, 1, 0.5f, 0.8f, 1, 0, 1));

        public static readonly DiagramStencil Stencil = new DiagramStencil("SDLDiagramShapes", "SDL Diagram Shapes", new[] { Start, Task, OutputSignal });
    }

    public static partial class BasicFlowchartShapes
    {
        public static readonly ShapeDescription Process = ShapeDescription.Create("Process", (w, h) => ShapeDescription.Polygon(w, h, 0, 0, 1, 0, 1, 1, 0, 1));
        public static readonly ShapeDescription Decision = ShapeDescription.Create("Decision", (w, h) => ShapeDescription.Polygon(w, h, 0.5f, 0, 1, 0.5f, 0.5f, 1, 0, 0.5f));
        public static readonly ShapeDescription Terminator = ShapeDescription.Create("Terminator", (w, h) => ShapeDescription.RoundRect(w, h, 0.5f));
        public static readonly ShapeDescription Data = ShapeDescription.Create("Data", (w, h) => ShapeDescription.Polygon(w, h, 0.2f, 0, 1, 0, 0.8f, 1, 0, 1));
        public static readonly ShapeDescription Preparation = ShapeDescription.Create("Preparation", (w, h) => ShapeDescription.Polygon(w, h, 0.2f, 0, 0.8f, 0, 1, 0.5f, 0.8f, 1, 0.2f, 1, 0, 0.5f));

        public static readonly DiagramStencil Stencil = new DiagramStencil("BasicFlowchartShapes", "Basic Flowchart Shapes", new[] { Process, Decision, Terminator, Data, Preparation });
    }

    public static partial class SoftwareIcons
    {
        public static readonly ShapeDescription Circle = ShapeDescription.Create("SoftwareIcons.Circle", ShapeDescription.Ellipse);
        public static readonly ShapeDescription Square = ShapeDescription.Create("SoftwareIcons.Square", (w, h) => ShapeDescription.RoundRect(w, h, 0.1f));

        public static readonly DiagramStencil Stencil = new DiagramStencil("SoftwareIcons", "Software Icons", new[] { Circle, Square });
    }
}
