using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// Загрузка проекта из .spb-файла с проверкой токена для этого устройства
	/// </summary>
	public interface ISpbProjectLoaderService
	{
		Task<Result<SpbProject>> LoadSpbProjectAsync(string fileName, CancellationToken ct = default);
	}
}
