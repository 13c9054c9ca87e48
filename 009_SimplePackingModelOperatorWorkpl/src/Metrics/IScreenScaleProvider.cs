namespace SimplePacking.Model.OperatorWorkplace.Services.Metrics
{
	/// <summary>
	/// Масштаб экрана (1 = 96 dpi)
	/// </summary>
	public interface IScreenScaleProvider
	{
		float GetScreenScale();
	}
}
