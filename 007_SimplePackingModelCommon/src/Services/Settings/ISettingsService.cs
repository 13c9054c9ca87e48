using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.Common.Services.Settings;

/// <summary>
/// Хранилище настроек: один JSON-файл на тип настроек
/// </summary>
public interface ISettingsService
{
    Task<Result<T>> GetSettingsAsync<T>(CancellationToken ct = default);

    Task PutSettingsAsync<T>(T settings, CancellationToken ct = default);
}
