/*
 * Disables a control for the lifetime of a using block and re-enables it on dispose. When called
 * off the UI thread, each change is posted with BeginInvoke, so it takes effect later rather than
 * immediately.
 */
using System;
using System.Windows.Forms;

namespace SimplePacking.Utils
{
	public class UsingDisabledForm : IDisposable
	{
		private UsingDisabledForm(Control control)
		{
			m_control = control;
			if (control.InvokeRequired)
				control.BeginInvoke((Action) (() => control.Enabled = false));
			else
				control.Enabled = false;
		}
		public void Dispose()
		{
			if (m_control.InvokeRequired)
				m_control.BeginInvoke((Action) (() => m_control.Enabled = true));
			else
				m_control.Enabled = true;
		}
		public static UsingDisabledForm Do(Control control)
		{
			return new UsingDisabledForm(control);
		}
		private readonly Control m_control;
	}

}
