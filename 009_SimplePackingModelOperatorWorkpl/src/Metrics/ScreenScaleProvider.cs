/*
 * Gives the horizontal screen scale relative to 96 DPI; for example, 144 DPI gives 1.5.
 */
using System;
using System.Drawing;

namespace SimplePacking.Model.OperatorWorkplace.Services.Metrics
{
	internal class ScreenScaleProvider : IScreenScaleProvider
	{
		private const float DefaultDpi = 96f;

		public float GetScreenScale()
		{
			using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				return graphics.DpiX / DefaultDpi;
			}
		}
	}
}
