/*
 * Sends labels to network printers configured in PrintingSettings. Each job uses the
 * ILanguageTranslator whose Language matches the printer's configured language. Printer lists are
 * rebuilt from the current settings on each call, so a saved change appears on the next
 * enumeration. PrinterServiceManager decides which service prints a given printer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services.Printer.LanguageTranslators;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// The label printers named in PrintingSettings. A label is translated into the printer's
    /// language and the commands are sent over TCP. The settings are read by InitAsync and replaced
    /// whenever they are saved.
    /// </summary>
    class DirectPrinterService : IPrinterService, ISettingsMonitor<PrintingSettings>
    {
        private readonly ISettingsService _settingsService;
        private readonly IEnumerable<ILanguageTranslator> _translators;
        private readonly ILogger _logger;

        /// <summary>
        /// Starts as a new PrintingSettings, so enumeration and printing use it until InitAsync or
        /// a settings change supplies the saved ones.
        /// </summary>
        private PrintingSettings _settings = new PrintingSettings();

        public DirectPrinterService(
            ISettingsService settingsService,
            IEnumerable<ILanguageTranslator> translators,
            ILogger<DirectPrinterService> logger)
        {
            _settingsService = settingsService;
            _translators = translators;
            _logger = logger;
        }

        public async Task InitAsync(CancellationToken ct)
        {
            var result = await _settingsService.GetSettingsAsync<PrintingSettings>(ct);
            // On failure the current settings stay in use and the errors are only logged, so
            // startup continues.
            if (result.IsSuccess)
                _settings = result.Value;
            else
                _logger.LogError("Failed to read printing settings: {Errors}", string.Join("; ", result.Errors.Select(e => e.Message)));
        }

        public Task HandleSettingsChanged(PrintingSettings settings, CancellationToken ct)
        {
            _settings = settings;
            return Task.CompletedTask;
        }

        public Task<IReadOnlyList<Printer>> EnumerablePrintersAsync(CancellationToken ct)
        {
            // The configured name becomes the printer Id that PrintAsync and PrinterServiceManager
            // match against.
            IReadOnlyList<Printer> printers = _settings.DirectPrinters.Select(p => new Printer(p.Name, p.DPI)).ToList();
            return Task.FromResult(printers);
        }

        public async Task PrintAsync(Printer printer, Bitmap label, int copies, CancellationToken ct)
        {
            // First throws InvalidOperationException when no configured printer has this name, for
            // example after a settings change removed it.
            var printerSettings = _settings.DirectPrinters.First(p => p.Name == printer.Id);
            // The language match ignores case, so "zpl" selects the translator whose Language is
            // "ZPL".
            var translator = _translators.FirstOrDefault(t => string.Equals(t.Language, printerSettings.Language, StringComparison.OrdinalIgnoreCase))
                ?? throw new NotSupportedException($"Язык принтера \"{printerSettings.Language}\" не поддерживается");

            // The DPI comes from the Printer argument, which EnumerablePrintersAsync filled from
            // the same settings entry.
            var commands = translator.Translate(label, printer.DPI, copies);

            _logger.LogInformation("Sending {Length} bytes of {Language} to {Printer} at {Address}:{Port}",
                commands.Length, translator.Language, printer.Id, printerSettings.Address, printerSettings.Port);
            // A new connection is opened for each job and disposed after the flush, which closes
            // it.
            using var client = new TcpClient();
            await client.ConnectAsync(printerSettings.Address, printerSettings.Port);
            using var stream = client.GetStream();
            await stream.WriteAsync(commands, 0, commands.Length, ct);
            await stream.FlushAsync(ct);
        }
    }
}
