// Stand-in for DevExpress.Diagram.Core.Native: zoom, page alignment, selection and rotation actions of the diagram over the DiagramControl stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraDiagram;

namespace DevExpress.Diagram.Core
{
    public enum ModifySelectionMode { ReplaceSelection, AddToSelection, ExclusiveSelection }

    public enum HorizontalAlignmentKind { Left, Center, Right }

    public enum VerticalAlignmentKind { Top, Center, Bottom }
}

namespace DevExpress.Diagram.Core.Native
{
    public static partial class ZoomActions
    {
        public static void SetZoom(DiagramControl diagram, double zoomFactor)
        {
            diagram.OptionsView.ZoomFactor = (float)zoomFactor;
        }
    }

    public static partial class ScrollingActions
    {
        /// <summary>The page is always drawn from the top left corner of the control; this only repaints it.</summary>
        public static void AlignPage(DiagramControl diagram, HorizontalAlignmentKind? horizontalAlignment, VerticalAlignmentKind? verticalAlignment)
        {
            diagram.Invalidate();
        }
    }

    public static partial class IDiagramItemExtensions
    {
        /// <summary>The bounding box of the item turned by its Angle about its centre.</summary>
        public static System.Windows.Rect RotatedDiagramBounds(DiagramItem item)
        {
            var center = new System.Windows.Point(item.X + item.Width / 2d, item.Y + item.Height / 2d);
            var corners = new[]
            {
                new System.Windows.Point(item.X, item.Y), new System.Windows.Point(item.X + item.Width, item.Y),
                new System.Windows.Point(item.X + item.Width, item.Y + item.Height), new System.Windows.Point(item.X, item.Y + item.Height)
            }.Select(p => MathHelper.Rotate(p, center, item.Angle)).ToList();
            return new System.Windows.Rect(new System.Windows.Point(corners.Min(p => p.X), corners.Min(p => p.Y)),
                new System.Windows.Point(corners.Max(p => p.X), corners.Max(p => p.Y)));
        }
    }

    public static partial class MathHelper
    {
        /// <summary>The centre of the box around all the bounds.</summary>
        public static System.Windows.Point GetRotationCenter(IEnumerable<System.Windows.Rect> bounds, double angle)
        {
            var list = bounds.ToList();
            if (list.Count == 0)
                return new System.Windows.Point();
            double left = list.Min(r => r.Left), top = list.Min(r => r.Top), right = list.Max(r => r.Right), bottom = list.Max(r => r.Bottom);
            return new System.Windows.Point((left + right) / 2d, (top + bottom) / 2d);
        }

        /// <summary>Turns a point about a centre by an angle in degrees (clockwise on screen).</summary>
        public static System.Windows.Point Rotate(System.Windows.Point point, System.Windows.Point center, double angle)
        {
            double radians = angle * Math.PI / 180d, cos = Math.Cos(radians), sin = Math.Sin(radians);
            double dx = point.X - center.X, dy = point.Y - center.Y;
            return new System.Windows.Point(center.X + dx * cos - dy * sin, center.Y + dx * sin + dy * cos);
        }
    }

    public static partial class SelectionActions
    {
        /// <summary>Runs the action and selects again the items that were selected before it.</summary>
        public static void ExecuteWithSelectionRestore(DiagramControl diagram, Action<DiagramControl> action)
        {
            var selected = diagram.SelectedItems.ToList();
            action(diagram);
            diagram.SelectItems(selected);
        }
    }

    public static partial class DiagramControlRotationActions
    {
        /// <summary>Turns the items by angle degrees about center: their centres move round it and their angles grow by it.</summary>
        public static void RotateItems(DiagramControl diagram, IEnumerable<DiagramItem> items, double angle, ItemsActionSource source, System.Windows.Point center, bool normalizeAngle)
        {
            foreach (var item in items.ToList())
            {
                var itemCenter = MathHelper.Rotate(new System.Windows.Point(item.X + item.Width / 2d, item.Y + item.Height / 2d), center, angle);
                item.X = (float)(itemCenter.X - item.Width / 2d);
                item.Y = (float)(itemCenter.Y - item.Height / 2d);
                var newAngle = item.Angle + angle;
                if (normalizeAngle)
                    newAngle = ((newAngle % 360d) + 360d) % 360d;
                item.Angle = (float)newAngle;
            }
        }
    }
}
