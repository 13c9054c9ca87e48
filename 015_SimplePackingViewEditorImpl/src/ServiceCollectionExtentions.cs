/*
 * Registers the editor's view implementations against their view interfaces, so a
 * dependency-injection container can build each view. Callers chain it on their service
 * collection, since it returns that same collection.
 */
using Microsoft.Extensions.DependencyInjection;

using SimplePacking.View.Editor.LicenseManagement;
using SimplePacking.View.Editor.Settings;
using SimplePacking.View.Editor.Impl.LicenseManagement;
using SimplePacking.View.Editor.Impl.Settings;

namespace SimplePacking.View.Editor.Impl
{
    public static class ServiceCollectionExtentions
    {
        public static IServiceCollection AddViewImpl(this IServiceCollection services)
        {
            // Transient lifetime means every resolution creates a new view instance, so no form is
            // shared between callers.
            services.AddTransient<ISettingsView, SettingsView>();
            services.AddTransient<IAboutView, AboutView>();

            services.AddTransient<IProjectSettingsView, ProjectSettingsView>();
            services.AddTransient<ILicenseManagementView, LicenseManagementView>();
            services.AddTransient<IAddDeviceView, AddDeviceView>();

            return services;
        }
    }
}
