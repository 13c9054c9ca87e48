using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using Common.Fonts;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using SimplePacking.Model.Common;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Metrics;
using SimplePacking.Model.Editor;
using SimplePacking.Presenter.Editor;
using SimplePacking.Transitional;
using SimplePacking.View.Editor.Impl;

namespace SimplePacking
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения. The first argument, when given, is a project file to open.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // An error nobody handles is shown with its stack trace, and the program goes on.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) =>
            {
                using (var form = new XtraCriticalErrorForm(e.Exception))
                    form.ShowDialog();
            };
            // Outgoing HTTPS connections from this process use TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var applicationData = new ApplicationData();
            Directory.CreateDirectory(applicationData.ApplicationDirectory);
            var fontsService = new FontsService(applicationData.ApplicationDirectory);
            // Created before the host: its settings are kept in step with the saved program
            // settings by the HonestSignSettingsMonitor registered below.
            var honestSign = new HonestSign.HonestSign(Path.Combine(applicationData.ApplicationDirectory, "honestsign.dat"), true);

            using var host = CreateHostBuilder(applicationData, fontsService, honestSign).Build();
            IServiceProvider services = host.Services;
            // Not awaited; the saved HonestSign settings reach the instance while the window opens.
            services.GetRequiredService<HonestSignSettingsMonitor>().SyncSettingsAsync(CancellationToken.None);

            // The host runs in the background while the main form holds the UI thread.
            host.StartAsync();

            Application.Run(new FluentMainForm(services, args.Length > 0 ? args[0] : null));

            host.StopAsync();
        }

        /// <summary>
        /// The editor's services: the model, the editor's presenters and views, and the HonestSign
        /// instance kept in step with the saved settings.
        /// </summary>
        internal static IHostBuilder CreateHostBuilder(IApplicationData applicationData, IFontsService fontsService, HonestSign.HonestSign honestSign)
        {
            return new HostBuilder()
                // The servers may be set in the environment (Servers__Licensing, Servers__Metrics).
                .ConfigureAppConfiguration(configuration => configuration.AddEnvironmentVariables())
                .ConfigureServices((services) =>
                {
                    services.AddSpLogging()
                    .AddSpMetrics()
                    .AddCommonModel()
                    .AddEditorModel()
                    .AddSingleton(applicationData)
                    .AddSingleton(fontsService)
                    .AddPresenter()
                    .AddViewImpl()
                    .AddTransitional(honestSign);
                });
        }
    }
}
