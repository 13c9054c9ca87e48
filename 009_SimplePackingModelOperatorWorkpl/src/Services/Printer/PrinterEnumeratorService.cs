using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// Lists the printers of every registered printer service, in registration order: the direct
    /// printers first, then the system (GDI) printers.
    /// </summary>
    class PrinterEnumeratorService : IPrinterEnumeratorService
    {
        private readonly IEnumerable<IPrinterService> _printerServices;

        public PrinterEnumeratorService(IEnumerable<IPrinterService> printerServices)
        {
            _printerServices = printerServices;
        }

        public async Task<IReadOnlyList<Printer>> EnumerablePrintersAsync(CancellationToken ct)
        {
            var printers = new List<Printer>();
            foreach (var printerService in _printerServices)
            {
                printers.AddRange(await printerService.EnumerablePrintersAsync(ct));
            }
            return printers;
        }
    }
}
