/*
 * A contract of one synchronous, parameterless Initalize call with no result.
 */
namespace SimplePacking.Model.Common.Services.Metrics;

public interface IVersionInfoMetricsExporterService
{
    void Initalize();
}
