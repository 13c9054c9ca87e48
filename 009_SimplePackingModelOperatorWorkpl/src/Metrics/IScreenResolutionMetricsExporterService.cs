using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Metrics
{
	/// <summary>
	/// Экспорт разрешения и масштаба экрана в метрики
	/// </summary>
	public interface IScreenResolutionMetricsExporterService
	{
		Task InitAsync();
	}
}
