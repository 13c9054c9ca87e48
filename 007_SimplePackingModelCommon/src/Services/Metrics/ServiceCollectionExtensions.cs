/*
 * Adds OpenTelemetry metrics that collect every meter and export them over OTLP HTTP/protobuf to a
 * server read from the Servers:Metrics configuration key, falling back to a built-in default, and
 * registers ISpMetricsService. One HttpClient carrying a Basic authorization header is created per
 * call and handed to the exporter through its HttpClientFactory.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Exporter;
using OpenTelemetry.Logs;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;
using System.Net.Http.Headers;
using System;
using System.Text;

namespace SimplePacking.Model.Common.Services.Metrics;

public static class ServiceCollectionExtensions
{
    private const string MetricsExporterName = "SpMetrics";
    private const string DefaultMetricsServer = "https://metrics.example:9090";

    public static IServiceCollection AddSpMetrics(this IServiceCollection services)
    {
        var metricsHttpClient = new System.Net.Http.HttpClient();
        metricsHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Basic",
                    Convert.ToBase64String(Encoding.ASCII.GetBytes("<METRICS_USER>:<METRICS_PASSWORD>")));

        // The wildcard meter name subscribes to every Meter in the process. The exporter is given
        // a name so that its options can be configured separately below.
        services.AddOpenTelemetry()
            .WithMetrics(metrics => metrics
                .AddMeter("*")
                .AddOtlpExporter(MetricsExporterName, configure: null));
        // Named exporter options, so that the server can be set in the program's configuration
        // (Servers:Metrics).
        services.AddOptions<OtlpExporterOptions>(MetricsExporterName)
            .Configure<IConfiguration>((otlpExporter, configuration) =>
                {
                    // A fixed path is appended to the configured server value, so a server value S
                    // becomes S/api/v1/otlp/v1/metrics.
                    otlpExporter.Endpoint = new Uri($"{configuration["Servers:Metrics"] ?? DefaultMetricsServer}/api/v1/otlp/v1/metrics");
                    otlpExporter.Protocol = OpenTelemetry.Exporter.OtlpExportProtocol.HttpProtobuf;
                    otlpExporter.HttpClientFactory = () => metricsHttpClient;
                });
        services.AddSingleton<Editor.Services.Metrics.ISpMetricsService, SpMetricsService>();
        return services;
    }
}
