using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Common.Services.Metrics;

/// <summary>
/// Идентификатор клиента для метрик
/// </summary>
public interface ISpClientProvider
{
    Task<string?> GetSpClientAsync(CancellationToken ct);
}
