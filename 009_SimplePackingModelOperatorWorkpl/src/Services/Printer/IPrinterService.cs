using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// One way of reaching printers: lists the printers it owns and prints a label bitmap on one
    /// of them.
    /// </summary>
    public interface IPrinterService
    {
        Task<IReadOnlyList<Printer>> EnumerablePrintersAsync(CancellationToken ct);

        Task PrintAsync(Printer printer, Bitmap label, int copies, CancellationToken ct);
    }
}
