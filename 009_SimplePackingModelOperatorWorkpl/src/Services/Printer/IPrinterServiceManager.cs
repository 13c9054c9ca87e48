/*
 * Prints a label bitmap the given number of times on the chosen printer.
 */
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    public interface IPrinterServiceManager
    {
        Task PrintAsync(Printer printer, Bitmap label, int copies, CancellationToken ct);
    }
}
