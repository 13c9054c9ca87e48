// Stand-in for DevExpress over Windows Forms: members the editor's start and label designer (006, 002) need beyond the other files.
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public partial class BarDockControl
    {
        /// <summary>Bars keep their own size when the form is auto-scaled, and the dock side keeps their height.</summary>
        protected override bool ScaleChildren => false;

        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(Dock == DockStyle.Top || Dock == DockStyle.Bottom ? new System.Drawing.SizeF(factor.Width, 1f) : factor, specified);
        }
    }

    public partial class BarEditItem
    {
        /// <summary>The caption names the item; the editor keeps its own text (its EditValue).</summary>
        protected override void UpdateView(ToolStripItem view)
        {
            if (view is ToolStripControlHost host)
            {
                var link = host.Tag as BarItemLink;
                host.Enabled = Enabled;
                host.Visible = Visibility != BarItemVisibility.Never && (link == null || link.Visible);
                return;
            }
            base.UpdateView(view);
        }
    }
}

namespace DevExpress.Utils.Svg
{
    public partial class SvgImage
    {
        /// <summary>A placeholder picture (an svg element with nothing in it): items show their caption instead.</summary>
        internal bool IsPlaceholder => !global::Svg.SvgDocument.FromSvg<global::Svg.SvgDocument>(SvgText).Children.Any();
    }
}
