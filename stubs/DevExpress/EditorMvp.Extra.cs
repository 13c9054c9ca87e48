// Stand-in for DevExpress over Windows Forms: what the editor's settings and licence screens need beyond the other files.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class LookUpEdit
    {
        private static readonly object s_noEditValue = new object();

        private object m_pendingEditValue = s_noEditValue;

        /// <summary>
        /// A bound combo box takes its items, and the data source's current row, only when it gets its binding
        /// context (when the form is shown): an edit value set before that is applied again then.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            if (BindingContext != null && DataSource != null && m_pendingEditValue != s_noEditValue)
                EditValue = m_pendingEditValue;
        }
    }

    public partial class SimpleButton
    {
        /// <summary>
        /// Mono draws a button's caption only where the button is at least 9 pixels higher than its font: the
        /// designers' 22-pixel buttons get their caption drawn here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Type.GetType("Mono.Runtime") != null && Image == null && ClientSize.Height < Font.Height + 9)
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoClipping);
        }
    }
}
