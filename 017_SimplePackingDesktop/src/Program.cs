/*
 * Entry point of the desktop application. When another instance is already running, it shows an
 * error dialog and returns. Otherwise it builds a generic host with the application's services,
 * publishes the host's provider through ServiceLocator, prepares HonestSign and the default
 * packing lists, and runs FluentMainForm until it closes. Failures of HonestSign or the packing
 * lists are logged and startup continues; in the first case HonestSign stays null. The mutex and
 * the lock file stay held until Main returns.
 */
using System.Net;

using Common;
using Common.Fonts;
using Common.Utils;

using HonestSign;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using SimplePacking.Model.Common;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Metrics;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.Metrics;
using SimplePacking.Presenter.OperatorWorkplace;
using SimplePacking.View.OperatorWorkplace.Impl;

namespace SimplePackingDesktop
{
    static class Program
    {
        public const string WorkStatusFileName = "workstatus.xml";
        public const string RegistryKeyName = @"HKEY_CURRENT_USER\BRALEZA\SPD";

        /// <summary>
        /// Computed once when Program is first used; Utils.SPDDir decides the folder.
        /// </summary>
        public static string HonestSignDatabasePath = Path.Combine(Utils.SPDDir, "honestsign.dat");

        /// <summary>
        /// Names both the system mutex and the lock file in SPDDir.
        /// </summary>
        private const string SpdMutexId = "C90CBBC3-77A2-47FA-8A7B-4864D5999F99";

        /// <summary>
        /// Аргументы командной строки
        /// </summary>
        public static Arguments Arguments { get; set; }

        public static IFontsService FontsService { get; private set; }

        public static Project Project { get; internal set; }

        public static HonestSign.HonestSign HonestSign { get; private set; }


        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using Mutex mutex = new Mutex(true, SpdMutexId);
            // Under Mono a named mutex is local to its process, so a locked file in SPDDir marks
            // the running instance there as well.
            using FileStream instanceLock = LockInstance();
            // WaitOne with a zero timeout returns false at once when another process owns the
            // mutex. It returns true when this thread already owns it.
            if (!mutex.WaitOne(TimeSpan.Zero, true) || instanceLock == null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    "Уже запущен другой экземпляр SimplePacking Desktop", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // HTTPS connections made through ServicePointManager use TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            Arguments = new Arguments(args);
            // Created before the host, so the same instance is registered as a singleton below and
            // is also exposed through Program.FontsService.
            FontsService = new Common.Fonts.FontsService(Utils.SPDDir);


            var builder = new HostBuilder()
                // The servers may be set in the environment (Servers__Licensing, Servers__Metrics).
                .ConfigureAppConfiguration(configuration => configuration.AddEnvironmentVariables())
                .ConfigureServices((services) =>
                {
                    services.AddSpLogging()
                    .AddSpMetrics()
                    .AddCommonModel()
                    .AddWorkplaceModel()
                    .AddSingleton<IApplicationData, ApplicationData>()
                    .AddSingleton(FontsService)
                    .AddPresenter()
                    .AddViewImpl();
                });


            using var host = builder.Build();
            IServiceProvider services = host.Services;
            services.GetRequiredService<IScreenResolutionMetricsExporterService>().InitAsync();

            var logger = services.GetRequiredService<ILoggerFactory>().CreateLogger("InitializationLogger");

            // Set before HonestSign, the packing lists and the main form, so anything that
            // resolves services through ServiceLocator finds the provider.
            ServiceLocator.SetLocation(services);

            try
            {
                HonestSign = new(HonestSignDatabasePath, false);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Failed to initialize HonestSign");
            }

            try
            {
                Utils.UploadDefaultPackingLists();
            }
            catch (Exception e)
            {
                logger.LogError(e, "Failed to defauil packing lists");
            }

            host.StartAsync();

            // Application.Run blocks until the main form closes. Only then is the host stopped,
            // and the using disposes it when Main returns.
            Application.Run(new FluentMainForm(services));

            host.StopAsync();
        }

        /// <summary>
        /// Null when another running instance holds the lock.
        /// </summary>
        private static FileStream LockInstance()
        {
            // The folder must exist before the lock file can be opened.
            Directory.CreateDirectory(Utils.SPDDir);
            // FileShare.ReadWrite lets a second instance open the file, so its attempt fails at
            // Lock rather than when opening the file.
            var stream = new FileStream(Path.Combine(Utils.SPDDir, SpdMutexId + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                // Locks the first byte. If another process holds that byte, Lock throws
                // IOException. The lock ends when the stream is disposed.
                stream.Lock(0, 1);
                return stream;
            }
            catch (IOException)
            {
                stream.Dispose();
                return null;
            }
        }
    }
}
