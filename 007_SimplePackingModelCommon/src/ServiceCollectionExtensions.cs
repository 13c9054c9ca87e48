/*
 * Registers the shared model services in the DI container and sets up logging so that
 * Microsoft.Extensions.Logging and the static Melvania.Logs logger both write through one NLog
 * LogFactory to a single file. AddSpLogging does not build the NLog configuration right away. It
 * waits until the logging provider is resolved, because the log path comes from IApplicationData,
 * which must therefore be registered in the same container.
 */
using Melvania.Logs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Config;
using NLog.Extensions.Logging;
using NLog.Targets;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Config;
using SimplePacking.Model.Common.Services.Encryption;
using SimplePacking.Model.Common.Services.Logging;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.Common.Services.Signing;
using SimplePacking.Model.Common.Services.HonestSign;
using SimplePacking.Model.Common.Services.ForProject;
using SimplePacking.Model.Common.Services.DataPackage;
using SimplePacking.Model.Services.Credentials;
using SimplePacking.Model.Services.License;
using SimplePacking.Model.Common.Services.Credentials;
using SimplePacking.Model.Common.Services.Metrics;


namespace SimplePacking.Model.Common;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddCommonModel(this IServiceCollection services)
    {
        // Every service here is a singleton except IProjectSettingsService, which is transient.
        // That service keeps no state of its own; it only forwards to the singleton
        // ICurrentProjectService, so every instance reads and writes the same current project.
        return services.AddSingleton<IConfigFileProvider, ConfigFileProvider>()
            .AddSingleton<ICredentialsService, CredentialsService>()
            .AddSingleton<IEncryptionService, EncryptionService>()
            .AddSingleton<ILicenseService, LicenseService>()
            .AddSingleton<IDataPackageService, DataPackageCreatorService>()
            .AddSingleton<ISpbCreator, SpbCreator>()
            .AddSingleton<ISettingsService, SettingsService>()
            .AddSingleton<IHonestSignService, HonestSignService>()
            .AddTransient<IProjectSettingsService, ProjectSettingsService>()
            .AddSingleton<ICurrentProjectService, CurrentProjectService>()
            .AddSingleton<ISigningTokenValidatorService, SigningTokenValidatorService>()
            .AddSingleton<IVersionInfoMetricsExporterService, VersionInfoMetricsExporterService>();
    }

    /// <summary>
    /// Регистрация прокидывания ILogger в Bs.Logs.ILogger (унаследован нашим сервисом логирования)
    /// Регистрация NLog Logger
    /// </summary>
    /// <param name="services">IServiceCollection, предоставленный хостом</param>
    public static IServiceCollection AddSpLogging(this IServiceCollection services)
    {
        services.AddLogging(builder =>
        {
            builder.AddNLog(sp =>
            {
                // This is resolved inside the factory lambda, so the log file path is read when
                // the provider is built, not when AddSpLogging runs.
                var appData = sp.GetRequiredService<IApplicationData>();
                // ArchiveAboveSize below is 10 * 1024 * 1024 = 10,485,760 bytes. Once the log
                // grows past that size, NLog moves it to the same path with ".old" appended.
                var config = new LoggingConfiguration();

                // FileTarget is standard NLog
                var fileTarget = new FileTarget("file")
                {
                    FileName = appData.LogFilePath,
                    ArchiveAboveSize = 10 * 1024 * 1024,
                    ArchiveFileName = appData.LogFilePath + ".old",
                    MaxArchiveFiles = 0
                };

                config.AddRuleForAllLevels(fileTarget);
                config.AddTarget(fileTarget);

                var logFactory = new LogFactory
                {
                    Configuration = config
                };

                // Building the factory also registers the static Melvania.Logs logger, backed by a
                // logger from this same LogFactory, so messages from both logging APIs land in the
                // same file.
                Melvania.Logs.Logger.RegisterLogger(new BsLogToNLogAdapter(logFactory.GetLogger("BsLogToNLogAdapter")));

                return logFactory;
            });
        });
        return services;
    }
}
