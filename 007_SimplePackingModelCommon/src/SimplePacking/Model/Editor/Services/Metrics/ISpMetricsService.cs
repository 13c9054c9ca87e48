using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Editor.Services.Metrics;

/// <summary>
/// Stands in 007 because both SpMetricsService (007) and ProjectSavingService (008) use it.
/// </summary>
public interface ISpMetricsService
{
    Task RegisterFeatureUsingAsync(
        string featureName,
        CancellationToken ct,
        params KeyValuePair<string, object?>[] featureUsingParams);
}
