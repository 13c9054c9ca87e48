/*
 * Builds a fixed 420 by 160 splash panel with a blue background and one bold white label filling
 * it, showing the product name and a loading line; it has no logic beyond its constructor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SimplePackingDesktop
{
    /// <summary>
    /// Shown while the main window builds its pages.
    /// </summary>
    public class SplashScreen : DevExpress.XtraSplashScreen.SplashScreen
    {
        public SplashScreen()
        {
            ClientSize = new Size(420, 160);
            BackColor = Color.FromArgb(62, 91, 135);
            Controls.Add(new Label
            {
                Text = "SimplePacking Desktop\r\nЗагрузка...",
                Font = new Font("Tahoma", 16F, FontStyle.Bold),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            });
        }
    }
}
