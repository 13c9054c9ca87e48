/*
 * Each print asks the services for their printer lists afresh, so a printer added to settings is
 * found without restarting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// Hands a print job to the printer service that lists the printer's id; the first service in
    /// registration order wins.
    /// </summary>
    class PrinterServiceManager : IPrinterServiceManager
    {
        private readonly IEnumerable<IPrinterService> _printerServices;

        public PrinterServiceManager(IEnumerable<IPrinterService> printerServices)
        {
            _printerServices = printerServices;
        }

        public async Task PrintAsync(Printer printer, Bitmap label, int copies, CancellationToken ct)
        {
            foreach (var printerService in _printerServices)
            {
                var printers = await printerService.EnumerablePrintersAsync(ct);
                // A null printer is not rejected here; its Id is read as null, which matches only
                // a listed printer whose Id is null.
                if (printers.Any(p => p.Id == printer?.Id))
                {
                    await printerService.PrintAsync(printer, label, copies, ct);
                    return;
                }
            }
            // Reached when no service lists the Id, including when no services are registered.
            throw new InvalidOperationException($"Принтер \"{printer?.Id}\" не найден");
        }
    }
}
