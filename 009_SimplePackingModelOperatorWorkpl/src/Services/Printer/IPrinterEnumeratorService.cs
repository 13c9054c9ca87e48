/*
 * Lists the printers a service can print to, each with an Id and DPI.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    public interface IPrinterEnumeratorService
    {
        Task<IReadOnlyList<Printer>> EnumerablePrintersAsync(CancellationToken ct);
    }
}
