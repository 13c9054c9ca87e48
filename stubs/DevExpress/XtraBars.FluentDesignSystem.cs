// Stand-in for DevExpress over Windows Forms: DevExpress.XtraBars.FluentDesignSystem (the Fluent main window on System.Windows.Forms.Form and panels).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.FluentDesignSystem
{
    /// <summary>
    /// A main window: the form with a title bar control on top, a navigation control on the side and a container
    /// for the content (all three are docked controls of the form).
    /// </summary>
    public partial class FluentDesignForm : XtraForm
    {
        public FluentDesignFormContainer ControlContainer { get; set; }

        public FluentDesignFormControl FluentDesignFormControl { get; set; }

        public Control NavigationControl { get; set; }

        public bool EnableAcrylicAccent { get; set; }
    }

    /// <summary>The content area of a FluentDesignForm (a Panel).</summary>
    public partial class FluentDesignFormContainer : Panel
    {
    }

    /// <summary>The title bar of a FluentDesignForm: a top panel that shows the form's text.</summary>
    public partial class FluentDesignFormControl : Panel, ISupportInitialize
    {
        private FluentDesignForm m_form;

        public FluentDesignFormControl()
        {
            Dock = DockStyle.Top;
        }

        public FluentDesignForm FluentDesignForm
        {
            get { return m_form; }
            set
            {
                m_form = value;
                if (m_form != null)
                    m_form.TextChanged += (s, e) => Invalidate();
            }
        }

        public FluentFormDefaultManager Manager { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_form != null)
                TextRenderer.DrawText(e.Graphics, m_form.Text, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>The bar manager of a FluentDesignForm; it holds the form and the customization switches.</summary>
    public partial class FluentFormDefaultManager : Component, ISupportInitialize
    {
        public FluentFormDefaultManager(IContainer container)
        {
            container.Add(this);
        }

        public bool AllowCustomization { get; set; }

        public Form Form { get; set; }

        public DefaultBoolean TransparentEditorsMode { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
