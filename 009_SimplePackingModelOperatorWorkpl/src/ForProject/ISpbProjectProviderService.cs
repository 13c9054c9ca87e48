using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// Проект, .spb-файл которого сохранён в SpbProjectSettings
	/// </summary>
	public interface ISpbProjectProviderService
	{
		Task<Result<SpbProject>> GetSpbProjectAsync(CancellationToken ct = default);
	}
}
