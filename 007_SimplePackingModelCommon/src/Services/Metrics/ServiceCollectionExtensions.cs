using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Logs;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;
using System.Net.Http.Headers;
using System;
using System.Text;

namespace SimplePacking.Model.Common.Services.Metrics;

/// <summary>
/// Sets up OpenTelemetry metrics export over OTLP HTTP/protobuf using Basic authentication.
/// </summary>
public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddSpMetrics(this IServiceCollection services)
    {
        // A single client is built here and shared by every exporter that uses this factory.
        var metricsHttpClient = new System.Net.Http.HttpClient();
        metricsHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Basic",
                    Convert.ToBase64String(Encoding.ASCII.GetBytes("<METRICS_USER>:<METRICS_PASSWORD>")));

        services.AddOpenTelemetry()
            .WithMetrics(metrics => metrics
                .AddMeter("*")
                .AddOtlpExporter(otlpExporter =>
                {
                    otlpExporter.Endpoint = new Uri("https://metrics.example:9090/api/v1/otlp/v1/metrics");
                    otlpExporter.Protocol = OpenTelemetry.Exporter.OtlpExportProtocol.HttpProtobuf;
                    otlpExporter.HttpClientFactory = () => metricsHttpClient;
                }));
        services.AddSingleton<Editor.Services.Metrics.ISpMetricsService, SpMetricsService>();
        return services;
    }
}
