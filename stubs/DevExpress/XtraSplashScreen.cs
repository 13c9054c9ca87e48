// Stand-in for DevExpress over Windows Forms: DevExpress.XtraSplashScreen (a splash form shown while the main window is built).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Base of a splash form: borderless, centred, not in the task bar.</summary>
    public partial class SplashScreen : XtraForm
    {
        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
        }
    }

    /// <summary>Shows one splash form at a time on the calling (UI) thread.</summary>
    public static partial class SplashScreenManager
    {
        private static Form s_form;

        public static void ShowForm(Type type)
        {
            CloseForm();
            s_form = (Form)Activator.CreateInstance(type);
            s_form.Show();
            s_form.Refresh();
        }

        public static void CloseForm()
        {
            if (s_form == null)
                return;
            s_form.Close();
            s_form.Dispose();
            s_form = null;
        }
    }
}
