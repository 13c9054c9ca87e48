/*
 * Registers the operator workplace services as singletons in the dependency injection container.
 */
using Microsoft.Extensions.DependencyInjection;

using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services.ForProject;
using SimplePacking.Model.OperatorWorkplace.Services.Metrics;
using SimplePacking.Model.OperatorWorkplace.Services.Printer;
using SimplePacking.Model.OperatorWorkplace.Services.Printer.LanguageTranslators;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Model.OperatorWorkplace.Services.Signing;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;

namespace SimplePacking.Model.OperatorWorkplace.Services
{
	public static class ServiceCollectionExtensions
    {
		public static IServiceCollection AddWorkplaceModel(this IServiceCollection services)
		{
			services.AddSingleton<IPrinterEnumeratorService, PrinterEnumeratorService>();
			// DirectPrinterService is registered under its own type and then exposed as
			// IPrinterService and as ISettingsMonitor<PrintingSettings> through factories, so all
			// three resolve to the same instance.
			services.AddSingleton<DirectPrinterService>();
			services.AddSingleton<IPrinterService>(sp => sp.GetRequiredService<DirectPrinterService>());
			services.AddSingleton<GdiPrinterService>();
			// With two IPrinterService registrations, GetServices returns both printer services,
			// while a single GetRequiredService<IPrinterService> gets the last one registered,
			// GdiPrinterService.
			services.AddSingleton<IPrinterService>(sp => sp.GetRequiredService<GdiPrinterService>());
			// The three translators are likewise all returned when ILanguageTranslator is resolved
			// as a collection.
			services.AddSingleton<ILanguageTranslator, ZPLTranslator>();
			services.AddSingleton<ILanguageTranslator, TSCTranslator>();
			services.AddSingleton<ILanguageTranslator, EasyPlugTranslator>();
			services.AddSingleton<IRegistryService, RegistryService>();
			services.AddSingleton<IPrinterServiceManager, PrinterServiceManager>();
			services.AddSingleton<ISettingsMonitor<PrintingSettings>>(
				sp => sp.GetRequiredService<DirectPrinterService>());
			services.AddSingleton<IScalesFactory, ScalesFactory>();
			services.AddSingleton<IWeightProcessorFactory, WeightProcessorFactory>();
			services.AddSingleton<IScalesDetector, ScalesDetector>();
			services.AddSingleton<ISpbProjectLoaderService, SpbProjectLoaderService>();
			services.AddSingleton<ISpbProjectProviderService, SpbProjectProviderService>();
			services.AddSingleton<IDeviceCodeProvider, DeviceCodeProvider>();

			services.AddSingleton<IScreenResolutionMetricsExporterService, ScreenResolutionMetricsExporterService>();
			services.AddSingleton<IScreenScaleProvider, ScreenScaleProvider>();
			return services;
		}
	}
}
