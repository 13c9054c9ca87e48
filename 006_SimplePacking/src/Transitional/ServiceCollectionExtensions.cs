/*
 * Registers the settings monitor as one instance bound to the given HonestSign object, and
 * resolves the ISettingsMonitor interface to that same instance so both lookups share its state.
 */
using Microsoft.Extensions.DependencyInjection;
using SimplePacking.Model.Common.Services.HonestSign;
using SimplePacking.Model.Common.Services.Settings;

namespace SimplePacking.Transitional
{
	static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddTransitional(this IServiceCollection serviceCollection, HonestSign.HonestSign honestSign)
		{
			return serviceCollection
				.AddSingleton(sp => new HonestSignSettingsMonitor(honestSign, sp.GetRequiredService<ISettingsService>()))
				.AddSingleton<ISettingsMonitor<HonestSignSettings>>(sp => sp.GetRequiredService<HonestSignSettingsMonitor>());
		}
	}
}
