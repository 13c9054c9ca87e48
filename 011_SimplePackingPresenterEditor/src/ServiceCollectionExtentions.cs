using Microsoft.Extensions.DependencyInjection;
using SimplePacking.Presenter.Editor.LicenseManagement;
using SimplePacking.Presenter.Editor.Settings;

namespace SimplePacking.Presenter.Editor
{
    public static class ServiceCollectionExtentions
    {
        public static IServiceCollection AddPresenter(this IServiceCollection services)
        {
            // One factory per container; the presenters are transient, so each resolve gets a
            // fresh presenter and its own view.
            return services.AddSingleton<IPresentersFactory, PresentersFactory>()
                .AddTransient<ISettingsPresenter, SettingsPresenter>()
                .AddTransient<IProjectSettingsPresenter, ProjectSettingsPresenter>()
                .AddTransient<IAboutPresenter, AboutPresenter>()
                .AddTransient<ILicenseManagementPresenter, LicenseManagementPresenter>()
                .AddTransient<IAddDevicePresenter, AddDevicePresenter>()
                ;
        }
    }
}
