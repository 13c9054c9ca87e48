/*
 * Registers the operator-workplace scales settings and auto-detect views with the dependency
 * injection container.
 */
using Microsoft.Extensions.DependencyInjection;
using SimplePacking.View.OperatorWorkplace.Settings;
using SimplePacking.View.OperatorWorkplace.Impl.Settings;
using System.Diagnostics.CodeAnalysis;

namespace SimplePacking.View.OperatorWorkplace.Impl
{
    [ExcludeFromCodeCoverage]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "ioc")]
    public static class ServiceCollectionExtentions
    {
        /// <summary>
        /// Transient lifetime gives a new view instance on every resolution; returning the
        /// collection lets this call be chained with other registrations.
        /// </summary>
        public static IServiceCollection AddViewImpl(this IServiceCollection services)
        {
            return services
                .AddTransient<IScalesSettingsView, ScalesSettingsView>()
                .AddTransient<IScalesAutoDetectView, ScalesAutoDetectView>()
                ;
        }
    }
}
