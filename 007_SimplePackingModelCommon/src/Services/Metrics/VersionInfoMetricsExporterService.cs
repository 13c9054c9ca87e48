/*
 * Publishes an sp.app_info gauge that always reports 1; the information lives in its tags:
 * application version, name and client.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;
using SimplePacking.Model.Common.Services.ApplicationData;

namespace SimplePacking.Model.Common.Services.Metrics;

internal class VersionInfoMetricsExporterService : IVersionInfoMetricsExporterService
{
    private readonly Meter _meter;
    private readonly IApplicationData _applicationData;
    private readonly ISpClientProvider _spClientProvider;

    public VersionInfoMetricsExporterService(
        IMeterFactory meterFactory,
        IApplicationData applicationData,
        ISpClientProvider spClientProvider)
    {
        _meter = meterFactory.Create(nameof(VersionInfoMetricsExporterService));
        _applicationData = applicationData;
        _spClientProvider = spClientProvider;
    }

    /// <summary>
    /// Must be called for the gauge to exist, and each call registers another instrument with the
    /// same name.
    /// </summary>
    public void Initalize()
    {
        _meter.CreateObservableGauge("sp.app_info", () =>
        {
            int value = 1;

            // This callback runs on every metrics collection and blocks on the async client lookup
            // until it completes.
            TagList tags = new()
            {
                {"ver", _applicationData.Version.ToString()},
                {"app", _applicationData.Name},
                {"client", _spClientProvider.GetSpClientAsync(default).GetAwaiter().GetResult()}
            };

            return new Measurement<int>(value, tags);
        });
    }
}
