using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Common.Services.Settings;

/// <summary>
/// Получает уведомление после сохранения настроек типа T
/// </summary>
public interface ISettingsMonitor<in T>
{
    Task HandleSettingsChanged(T settings, CancellationToken ct);
}
