using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// The printers installed in the system, printed through System.Drawing.Printing. The label
    /// is drawn at its own size: its pixels at the printer's DPI.
    /// </summary>
    class GdiPrinterService : IPrinterService
    {
        public Task<IReadOnlyList<Printer>> EnumerablePrintersAsync(CancellationToken ct)
        {
            var printers = new List<Printer>();
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                var printerSettings = new PrinterSettings { PrinterName = printerName };
                // Kinds other than Custom report a negative X, so the best listed resolution is
                // taken instead.
                var dpi = printerSettings.DefaultPageSettings.PrinterResolution.X;
                if (dpi <= 0)
                    dpi = printerSettings.PrinterResolutions.Cast<PrinterResolution>().Select(r => r.X).DefaultIfEmpty(0).Max();
                printers.Add(new Printer(printerName, dpi));
            }
            return Task.FromResult<IReadOnlyList<Printer>>(printers);
        }

        public Task PrintAsync(Printer printer, Bitmap label, int copies, CancellationToken ct)
        {
            using var document = new PrintDocument();
            document.PrinterSettings.PrinterName = printer.Id;
            document.PrinterSettings.Copies = (short)copies;
            document.PrintController = new StandardPrintController();
            document.PrintPage += (sender, e) =>
            {
                // Page units are hundredths of an inch.
                e.Graphics.DrawImage(label, 0f, 0f, label.Width * 100f / printer.DPI, label.Height * 100f / printer.DPI);
            };
            document.Print();
            return Task.CompletedTask;
        }
    }
}
