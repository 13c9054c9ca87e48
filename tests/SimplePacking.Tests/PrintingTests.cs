using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;

using PrinterServer;

using SimplePacking.Model.Common;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.Printer;

using Xunit;

namespace SimplePacking.Tests
{
    public class PrintingTests : IDisposable
    {
        static readonly TimeSpan s_jobTimeout = TimeSpan.FromSeconds(10);

        readonly string _configDirectory = Path.Combine(Path.GetTempPath(), "sp-printing-" + Guid.NewGuid().ToString("N"));
        readonly RawPrinterServer _printerServer = new RawPrinterServer();

        sealed class TestApplicationData : IApplicationData
        {
            public TestApplicationData(string configDirectory) { ConfigDirectory = configDirectory; }
            public string ApplicationDirectory => AppDomain.CurrentDomain.BaseDirectory;
            public string ConfigDirectory { get; }
            public string LogFilePath => Path.Combine(ConfigDirectory, "log.txt");
            public Version Version => new Version(1, 0);
            public string LicenseRtf => string.Empty;
            public string CopyRight => string.Empty;
            public string Name => "SimplePacking.Tests";
        }

        /// <summary>The services as Program joins them for the printing model, settings kept in a temp folder.</summary>
        ServiceProvider BuildServices()
        {
            return new ServiceCollection()
                .AddLogging()
                .AddCommonModel()
                .AddWorkplaceModel()
                .AddSingleton<IApplicationData>(new TestApplicationData(_configDirectory))
                .BuildServiceProvider();
        }

        PrintingSettings DirectPrinters(params (string Name, string Language, int Dpi)[] printers)
        {
            var settings = new PrintingSettings();
            settings.DirectPrinters.AddRange(printers.Select(p => new DirectPrinterSettings
            {
                Name = p.Name,
                Address = "127.0.0.1",
                Port = _printerServer.Port,
                Language = p.Language,
                DPI = p.Dpi
            }));
            return settings;
        }

        /// <summary>12 x 2 dots: the first eight dots and the last dot of the top line are black, the rest is transparent.</summary>
        static Bitmap SmallLabel()
        {
            var label = new Bitmap(12, 2);
            for (int x = 0; x < 8; x++)
                label.SetPixel(x, 0, Color.Black);
            label.SetPixel(11, 0, Color.Black);
            return label;
        }

        static string Latin1(byte[] bytes) => Encoding.GetEncoding("ISO-8859-1").GetString(bytes);

        [Fact]
        public async Task Printers_AreEnumeratedFromSettingsAndSystem_AndChosenById()
        {
            using (var services = BuildServices())
            {
                await services.InitializeAsync(CancellationToken.None);
                // Saving the settings tells the direct printer service at once.
                await services.GetRequiredService<ISettingsService>().PutSettingsAsync(DirectPrinters(("Portion", "ZPL", 203), ("Box", "TSC", 300)));
                var printers = await services.GetRequiredService<IPrinterEnumeratorService>().EnumerablePrintersAsync(CancellationToken.None);
                Assert.Equal(new[] { "Portion", "Box" }, printers.Take(2).Select(p => p.Id));
            }

            // On the next start the saved settings are read by InitializeAsync.
            using (var services = BuildServices())
            {
                await services.InitializeAsync(CancellationToken.None);
                var printers = await services.GetRequiredService<IPrinterEnumeratorService>().EnumerablePrintersAsync(CancellationToken.None);

                var systemPrinters = PrinterSettings.InstalledPrinters.Cast<string>();
                Assert.Equal(new[] { "Portion", "Box" }.Concat(systemPrinters), printers.Select(p => p.Id));
                // Chosen as SimplePackingDesktop.Printer picks the box printer by its saved id.
                Assert.Equal(300, printers.FirstOrDefault(p => p.Id == "Box").DPI);
                Assert.Null(printers.FirstOrDefault(p => p.Id == "Pallet"));
            }
        }

        [Theory]
        [InlineData("ZPL", "^XA\n^PW12\n^LL2\n^FO0,0^GFA,4,4,2,FF100000^FS\n^PQ3\n^XZ\n")]
        [InlineData("TSC", "SIZE 1.5 mm,0.25 mm\r\nCLS\r\nBITMAP 0,0,2,2,0,\u0000\u00EF\u00FF\u00FF\r\nPRINT 1,3\r\n")]
        [InlineData("EasyPlug", "#!A1\n#IMS1.5/0.25\n#ER\n#T0#J0\n#YI2/0000/FF10\n#Q3/\n#G\n")]
        public async Task PrintingOnDirectPrinter_SendsTheLabelGraphicAndCopiesInItsLanguage(string language, string expected)
        {
            using var services = BuildServices();
            await services.GetRequiredService<ISettingsService>().PutSettingsAsync(DirectPrinters(("Label printer", language, 203)));
            var printer = (await services.GetRequiredService<IPrinterEnumeratorService>().EnumerablePrintersAsync(CancellationToken.None)).First();

            using (var label = SmallLabel())
                await services.GetRequiredService<IPrinterServiceManager>().PrintAsync(printer, label, 3, CancellationToken.None);

            var job = await _printerServer.WaitForJobAsync(s_jobTimeout);
            Assert.Equal(expected, Latin1(job));
        }

        [Fact]
        public async Task Printing_FailsWithAMessage_ForAnUnknownPrinterOrLanguage()
        {
            using var services = BuildServices();
            await services.GetRequiredService<ISettingsService>().PutSettingsAsync(DirectPrinters(("Label printer", "EPL", 203)));
            var manager = services.GetRequiredService<IPrinterServiceManager>();

            using var label = SmallLabel();
            var notFound = await Assert.ThrowsAsync<InvalidOperationException>(
                () => manager.PrintAsync(new SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer("Gone", 203), label, 1, CancellationToken.None));
            Assert.Contains("Gone", notFound.Message);
            var unsupported = await Assert.ThrowsAsync<NotSupportedException>(
                () => manager.PrintAsync(new SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer("Label printer", 203), label, 1, CancellationToken.None));
            Assert.Contains("EPL", unsupported.Message);
            Assert.Empty(_printerServer.Jobs);
        }

        public void Dispose()
        {
            _printerServer.Dispose();
            if (Directory.Exists(_configDirectory))
                Directory.Delete(_configDirectory, true);
        }
    }
}
