/*
 * Registers the presenter factory as one shared singleton; returning the collection lets
 * registration calls be chained.
 */
using Microsoft.Extensions.DependencyInjection;

namespace SimplePacking.Presenter.Base
{
    public static class ServiceCollectionExtentions
    {
        public static IServiceCollection AddPresenterBase(this IServiceCollection services)
        {
            services.AddSingleton<IPresentersFactory, PresentersFactory>();
            return services;
        }
    }
}
