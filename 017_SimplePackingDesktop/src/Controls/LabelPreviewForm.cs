/*
 * A resizable window whose picture box fills the client area and zooms the assigned label image
 * with its aspect ratio kept; the caller sets Image and then shows the form.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Shows a printed label image enlarged.
    /// </summary>
    public class LabelPreviewForm : XtraForm
    {
        private readonly PictureBox m_pictureBox;

        public LabelPreviewForm()
        {
            Text = "Этикетка";
            Size = new Size(600, 600);
            StartPosition = FormStartPosition.CenterParent;
            m_pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
            Controls.Add(m_pictureBox);
        }

        /// <summary>
        /// Passes straight through to the picture box; assigning null clears the preview.
        /// </summary>
        public Image Image
        {
            get { return m_pictureBox.Image; }
            set { m_pictureBox.Image = value; }
        }
    }
}
