/*
 * Registers the presenter layer: the base presenter services first, then the two scales settings
 * presenters as transient, so each resolution creates a new presenter instance.
 */
using Microsoft.Extensions.DependencyInjection;
using SimplePacking.Presenter.Base;
using SimplePacking.Presenter.OperatorWorkplace.Settings;

namespace SimplePacking.Presenter.OperatorWorkplace
{
    public static class ServiceCollectionExtentions
    {
        public static IServiceCollection AddPresenter(this IServiceCollection services)
        {
            return services.AddPresenterBase()
                .AddTransient<IScalesSettingsPresenter, ScalesSettingsPresenter>()
                .AddTransient<IScalesAutoDetectPresenter, ScalesAutoDetectPresenter>()
                ;
                
        }
    }
}
