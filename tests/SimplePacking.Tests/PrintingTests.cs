/*
 * Checks label printing from the printer settings down to the bytes a printer receives. An
 * in-process RawPrinterServer stands in for every direct printer, and each instance gets its own
 * temporary settings folder. PrintingTests drives the printing model through its services and
 * checks the exact command text for each printer language. DesktopPrinterTests reuses those
 * helpers through a PrintingTests instance of its own. It drives SimplePackingDesktop.Printer,
 * which finds its services through ServiceLocator and its printer ids in the static
 * Settings.Instance, so its constructor has to set both first and its Dispose puts them back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Common;
using Common.Label;
using Common.Labels;
using Common.Labels.BarcodeLabels;

using Microsoft.Extensions.DependencyInjection;

using PrinterServer;

using SimplePacking.Model.Common;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.Printer;

using SimplePackingDesktop;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>
    /// xUnit runs no two tests of one collection at the same time, so these tests never overlap
    /// with the other "Operator" tests that use the same static settings and locator.
    /// </summary>
    [Collection("Operator")]
    public class PrintingTests : IDisposable
    {
        /// <summary>
        /// Shared by both test classes as the longest wait for a job to reach the raw printer
        /// server.
        /// </summary>
        internal static readonly TimeSpan s_jobTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// A fresh GUID per instance keeps each test's saved settings apart. Every provider built
        /// by one instance reads and writes this same folder, which lets a second provider see what
        /// the first one saved.
        /// </summary>
        readonly string _configDirectory = Path.Combine(Path.GetTempPath(), "sp-printing-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every direct printer made by DirectPrinters points at this server, so each job a test
        /// prints is queued here.
        /// </summary>
        internal readonly RawPrinterServer _printerServer = new RawPrinterServer();

        /// <summary>
        /// Points the config folder and log at the temporary folder. The remaining values are fixed
        /// and have no effect on printing.
        /// </summary>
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
        internal ServiceProvider BuildServices()
        {
            // A new provider on each call, but all of them share _configDirectory, so settings
            // saved through one are read back by the next.
            return new ServiceCollection()
                .AddLogging()
                .AddCommonModel()
                .AddWorkplaceModel()
                .AddSingleton<IApplicationData>(new TestApplicationData(_configDirectory))
                .BuildServiceProvider();
        }

        internal PrintingSettings DirectPrinters(params (string Name, string Language, int Dpi)[] printers)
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
            // A new Bitmap starts fully transparent, so only the dots set below are black.
            var label = new Bitmap(12, 2);
            for (int x = 0; x < 8; x++)
                label.SetPixel(x, 0, Color.Black);
            label.SetPixel(11, 0, Color.Black);
            return label;
        }

        internal static string Latin1(byte[] bytes) => Encoding.GetEncoding("ISO-8859-1").GetString(bytes);

        /// <summary>
        /// Both providers share one config folder. The first saves the settings and the second only
        /// loads them, which proves the settings are kept between starts.
        /// </summary>
        [Fact]
        public async Task Printers_AreEnumeratedFromSettingsAndSystem_AndChosenById()
        {
            using (var services = BuildServices())
            {
                await services.InitializeAsync(CancellationToken.None);
                // Saving the settings tells the direct printer service at once.
                await services.GetRequiredService<ISettingsService>().PutSettingsAsync(DirectPrinters(("Portion", "ZPL", 203), ("Box", "TSC", 300)));
                var printers = await services.GetRequiredService<IPrinterEnumeratorService>().EnumerablePrintersAsync(CancellationToken.None);
                // Only the first two entries are checked here because the system's installed
                // printers follow them.
                Assert.Equal(new[] { "Portion", "Box" }, printers.Take(2).Select(p => p.Id));
            }

            // On the next start the saved settings are read by InitializeAsync.
            using (var services = BuildServices())
            {
                await services.InitializeAsync(CancellationToken.None);
                var printers = await services.GetRequiredService<IPrinterEnumeratorService>().EnumerablePrintersAsync(CancellationToken.None);

                var systemPrinters = PrinterSettings.InstalledPrinters.Cast<string>();
                // Direct printers come first in settings order, followed by the installed printers
                // in the order the system reports them.
                Assert.Equal(new[] { "Portion", "Box" }.Concat(systemPrinters), printers.Select(p => p.Id));
                // Chosen as SimplePackingDesktop.Printer picks the box printer by its saved id.
                Assert.Equal(300, printers.FirstOrDefault(p => p.Id == "Box").DPI);
                // No printer named "Pallet" is configured, so the lookup gives null instead of
                // throwing.
                Assert.Null(printers.FirstOrDefault(p => p.Id == "Pallet"));
            }
        }

        /// <summary>
        /// The 12 x 2 label at 203 dpi: ZPL gives width 12 and length 2, with ceil(12/8) = 2 bytes
        /// per row x 2 rows = 4 graphic bytes. TSC gives 12/203 inch = 1.5 mm by 2/203 inch = 0.25
        /// mm. Every language carries 3 copies.
        /// </summary>
        [Theory]
        [InlineData("ZPL", "^XA\n^PW12\n^LL2\n^FO0,0^GFA,4,4,2,FF100000^FS\n^PQ3\n^XZ\n")]
        [InlineData("TSC", "SIZE 1.5 mm,0.25 mm\r\nCLS\r\nBITMAP 0,0,2,2,0,\u0000\u00EF\u00FF\u00FF\r\nPRINT 1,3\r\n")]
        [InlineData("EasyPlug", "#!A1\n#IMS1.5/0.25\n#ER\n#T0#J0\n#YI2/0000/FF10\n#Q3/\n#G\n")]
        public async Task PrintingOnDirectPrinter_SendsTheLabelGraphicAndCopiesInItsLanguage(string language, string expected)
        {
            using var services = BuildServices();
            await services.GetRequiredService<ISettingsService>().PutSettingsAsync(DirectPrinters(("Label printer", language, 203)));
            // The only direct printer comes first in the list, ahead of any system printers.
            var printer = (await services.GetRequiredService<IPrinterEnumeratorService>().EnumerablePrintersAsync(CancellationToken.None)).First();

            using (var label = SmallLabel())
                await services.GetRequiredService<IPrinterServiceManager>().PrintAsync(printer, label, 3, CancellationToken.None);

            // Waits for the single job this test sends; the exact match also proves nothing extra
            // was sent.
            var job = await _printerServer.WaitForJobAsync(s_jobTimeout);
            Assert.Equal(expected, Latin1(job));
        }

        /// <summary>
        /// Both failures are caught before anything is sent: an id missing from the list, and a
        /// configured language that has no encoder.
        /// </summary>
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
            // Neither failed call may reach the server.
            Assert.Empty(_printerServer.Jobs);
        }

        /// <summary>
        /// The server is stopped before its temp folder is deleted. The folder exists only if a
        /// test saved settings, hence the check.
        /// </summary>
        public void Dispose()
        {
            _printerServer.Dispose();
            if (Directory.Exists(_configDirectory))
                Directory.Delete(_configDirectory, true);
        }
    }

    /// <summary>
    /// SimplePackingDesktop.Printer as the marking modes use it: the printers are chosen by the ids in the
    /// program's settings and reached through ServiceLocator, so these tests share both with the operator tests.
    /// </summary>
    [Collection("Operator")]
    public class DesktopPrinterTests : IDisposable
    {
        /// <summary>
        /// Used both in the settings and in HasInk's scale, which must match the DPI the label is
        /// rendered at.
        /// </summary>
        const int Dpi = 300;

        /// <summary>
        /// Owns its own server, config folder and helpers, and is disposed together with this
        /// class.
        /// </summary>
        readonly PrintingTests _printing = new PrintingTests();
        readonly ServiceProvider _services;
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the user's ids before
        /// the constructor overwrites them; Dispose restores them.
        /// </summary>
        readonly string[] _savedPrinterIds =
        {
            SimplePackingDesktop.Settings.Instance.PrinterPortionId,
            SimplePackingDesktop.Settings.Instance.PrinterBoxId,
            SimplePackingDesktop.Settings.Instance.PrinterPalletId
        };

        /// <summary>
        /// The settings are saved before ServiceLocator points to the provider, so Printer sees the
        /// portion printer as soon as it looks it up.
        /// </summary>
        public DesktopPrinterTests()
        {
            // The diagram control made while printing would install a WinForms context on the test thread,
            // whose awaits then wait for a message loop that a test has not got.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            _services = _printing.BuildServices();
            // Constructors cannot await, so the save is waited for synchronously, with the
            // WinForms context already switched off.
            _services.GetRequiredService<ISettingsService>().PutSettingsAsync(_printing.DirectPrinters(("Portion printer", "ZPL", Dpi))).Wait();
            ServiceLocator.SetLocation(_services);
            SimplePackingDesktop.Settings.Instance.PrinterPortionId = "Portion printer";
            // Box and pallet stay empty so that only the portion printer is reachable.
            SimplePackingDesktop.Settings.Instance.PrinterBoxId = string.Empty;
            SimplePackingDesktop.Settings.Instance.PrinterPalletId = string.Empty;
        }

        /// <summary>A 58 x 40 mm label: a text element above a Code 128 element (sized when it is drawn).</summary>
        static LabelTemplate2024 TextAndBarcodeLabel(string name)
        {
            // Width and height are in millimetres, while the item positions are page pixels, the
            // unit HasInk expects.
            var template = new LabelTemplate2024 { Name = name, Width = 58, Height = 40 };
            template.Items.Add(new TextBoxLabel { Formula = "'ПРОВЕРКА'", X = 10, Y = 8, Width = 150, Height = 30 });
            template.Items.Add(new Code128BarcodeLabel { Formula = "'12345678'", X = 10, Y = 60 });
            return template;
        }

        /// <summary>Whether the image has a dark pixel inside bounds, given in page pixels at 96 dpi.</summary>
        static bool HasInk(Bitmap image, RectangleF bounds)
        {
            // At 300 dpi one 96-dpi page pixel is 3.125 dots, so a bound at 10 starts the scan at
            // dot 31.
            var scale = Dpi / 96f;
            // The upper ends are clipped to the image. A pixel with brightness under 0.5 counts as
            // ink.
            for (int y = (int)(bounds.Top * scale); y < Math.Min(image.Height, (int)(bounds.Bottom * scale)); y++)
                for (int x = (int)(bounds.Left * scale); x < Math.Min(image.Width, (int)(bounds.Right * scale)); x++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5f)
                        return true;
            return false;
        }

        [Fact]
        public async Task LabelWithTextAndBarcode_IsRenderedAtThePrinterDpi()
        {
            using var printer = new SimplePackingDesktop.Printer(new Project());
            var template = TextAndBarcodeLabel("Test_portion");

            var path = await printer.PrintAsync(template, 2);

            // Read only after printing, because the barcode gets its size when it is drawn.
            var textBounds = template.Items[0].Bounds;
            var barcodeBounds = template.Items[1].Bounds;
            using (var image = new Bitmap(path))
            {
                // 58 x 40 mm at 300 dpi.
                Assert.Equal(685, image.Width);
                Assert.Equal(472, image.Height);
                Assert.True(HasInk(image, textBounds), "the text is not drawn");
                Assert.True(HasInk(image, barcodeBounds), "the barcode is not drawn");
                // The strip between the text and the barcode, inset by 2 page pixels at each end,
                // must stay blank, which shows the two items are placed apart.
                Assert.False(HasInk(image, new RectangleF(textBounds.Left, textBounds.Bottom + 2, textBounds.Width, barcodeBounds.Top - textBounds.Bottom - 4)));
            }
            var job = PrintingTests.Latin1(await _printing._printerServer.WaitForJobAsync(PrintingTests.s_jobTimeout));
            // 685 dots need ceil(685/8) = 86 bytes per row, and 86 x 472 = 40592 bytes of graphic.
            Assert.StartsWith("^XA\n^PW685\n^LL472\n^FO0,0^GFA,40592,40592,86,", job);
            // The copy count 2 passed to PrintAsync becomes ^PQ2.
            Assert.EndsWith("^PQ2\n^XZ\n", job);
        }

        [Fact]
        public async Task RepeatLast_PrintsTheLastLabelAgain_AndAMissingPrinterIsAPrintError()
        {
            using var printer = new SimplePackingDesktop.Printer(new Project());
            // Nothing printed yet: nothing to repeat.
            await printer.RepeatLast();

            // The portion label goes to the only configured printer.
            await printer.PrintAsync(TextAndBarcodeLabel("Test_portion"), 3);
            var first = PrintingTests.Latin1(await _printing._printerServer.WaitForJobAsync(PrintingTests.s_jobTimeout));
            await printer.RepeatLast();
            var repeated = PrintingTests.Latin1(await _printing._printerServer.WaitForJobAsync(PrintingTests.s_jobTimeout));
            // The repeat sends the same graphic as before, but as one copy instead of three.
            Assert.Equal(first.Replace("^PQ3", "^PQ1"), repeated);

            // No box printer is chosen: the error the marking modes show, and nothing is sent.
            var error = await Assert.ThrowsAsync<PrintException>(() => printer.PrintAsync(TextAndBarcodeLabel("Test_box"), 1));
            Assert.Equal(State.NoPrinter, error.PrintState);
            // Only the print and its repeat reached the server; the empty repeat and the failed
            // box print sent nothing.
            Assert.Equal(2, _printing._printerServer.Jobs.Count);
        }

        public void Dispose()
        {
            // The static settings outlive this test, so the user's ids are written back before the
            // services go.
            SimplePackingDesktop.Settings.Instance.PrinterPortionId = _savedPrinterIds[0];
            SimplePackingDesktop.Settings.Instance.PrinterBoxId = _savedPrinterIds[1];
            SimplePackingDesktop.Settings.Instance.PrinterPalletId = _savedPrinterIds[2];
            _services.Dispose();
            _printing.Dispose();
            // Turned back on last, after everything this test made is disposed.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true;
        }
    }
}
