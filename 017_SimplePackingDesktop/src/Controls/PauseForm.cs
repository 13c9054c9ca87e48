/*
 * A fixed-size modal dialog with a bold caption and one button. The button's DialogResult and the
 * AcceptButton setting make both a click and Enter close the form with OK, so the caller resumes
 * when ShowDialog returns.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Marking is paused while this window is open; "Продолжить" closes it with OK.
    /// </summary>
    public class PauseForm : XtraForm
    {
        public PauseForm()
        {
            Text = "Пауза";
            ClientSize = new Size(420, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            var label = new Label
            {
                Text = "Маркировка приостановлена",
                Font = new Font("Tahoma", 14F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Top,
                Height = 90
            };
            var button = new SimpleButton
            {
                Text = "Продолжить",
                Font = new Font("Tahoma", 14F, FontStyle.Bold),
                DialogResult = DialogResult.OK,
                Location = new Point(110, 110),
                Size = new Size(200, 60)
            };
            // The label takes the top 90 pixels. The button is centred in the 420-pixel width,
            // because (420 - 200) / 2 = 110.
            Controls.Add(label);
            Controls.Add(button);
            AcceptButton = button;
        }
    }
}
