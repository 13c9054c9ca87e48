/*
 * Registers one observable gauge whose reading is always 1 and whose tags carry the primary
 * screen's width, height and scale.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SimplePacking.Model.OperatorWorkplace.Services.Metrics
{
	/// <summary>
	/// Publishes the primary screen's size and scale as the observable gauge sp.screen_resolution.
	/// </summary>
	internal class ScreenResolutionMetricsExporterService : IScreenResolutionMetricsExporterService
	{
		private readonly Meter _meter;
		private readonly IScreenScaleProvider _screenScaleProvider;

		public ScreenResolutionMetricsExporterService(IMeterFactory meterFactory, IScreenScaleProvider screenScaleProvider)
		{
			_meter = meterFactory.Create(nameof(ScreenResolutionMetricsExporterService));
			_screenScaleProvider = screenScaleProvider;
		}

		/// <summary>
		/// The gauge exists only once InitAsync has run; the work is synchronous and a completed
		/// task is returned.
		/// </summary>
		public Task InitAsync()
		{
			// Bounds and scale are read once here and captured by the callback, so later
			// resolution or DPI changes are not reported.
			var bounds = Screen.PrimaryScreen.Bounds;
			var scale = _screenScaleProvider.GetScreenScale();

			_meter.CreateObservableGauge("sp.screen_resolution", () =>
			{
				TagList tags = new()
				{
					{ "width", bounds.Width },
					{ "height", bounds.Height },
					{ "scale", scale }
				};

				return new Measurement<int>(1, tags);
			});

			return Task.CompletedTask;
		}
	}
}
