/*
 * Records feature usage as gauge readings. Each feature name gets its own gauge, created on first
 * use and then cached. Every use records the value 1, tagged with the client and then any tags the
 * caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SimplePacking.Model.Editor.Services.Metrics;

namespace SimplePacking.Model.Common.Services.Metrics;

internal class SpMetricsService : ISpMetricsService
{
    private readonly Meter _meter;
    private readonly ISpClientProvider _spClientProvider;

    private readonly Dictionary<string, Gauge<int>> _featureUsingGauges = new();
    /// <summary>
    /// Dictionary is not thread-safe, so lookups and inserts go through this lock; the gauge itself
    /// is used after the lock is released.
    /// </summary>
    private readonly object _featureUsingGaugesLock = new();

    public SpMetricsService(IMeterFactory meterFactory, ISpClientProvider spClientProvider)
    {
        _meter = meterFactory.Create(nameof(SpMetricsService));
        _spClientProvider = spClientProvider;
    }

    public async Task RegisterFeatureUsingAsync(
        string featureName,
        CancellationToken ct,
        params KeyValuePair<string, object?>[] featureUsingParams)
    {
        Gauge<int>? gauge;
        lock (_featureUsingGaugesLock)
        {
            if (!_featureUsingGauges.TryGetValue(featureName, out gauge))
            {
                gauge = _meter.CreateGauge<int>(featureName);
                _featureUsingGauges[featureName] = gauge;
            }
        }

        // The client lookup is awaited outside the lock, so a slow provider does not hold up other
        // features.
        var additionalParams = await GetAdditionalParams(default);

        // The client tag comes first and the caller's tags follow; for example, passing ("screen",
        // "main") records the tags client and screen, in that order.
        gauge.Record(1, additionalParams.Concat(featureUsingParams).ToArray());
    }

    private async Task<KeyValuePair<string, object?>[]> GetAdditionalParams(CancellationToken ct)
    {
        var spClient = await _spClientProvider.GetSpClientAsync(ct);

        return new KeyValuePair<string, object?>[] { new("client", spClient) };
    }
}
