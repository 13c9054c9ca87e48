using System.Collections.Generic;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// The label printers reached directly over the network; stored through ISettingsService.
    /// </summary>
    public class PrintingSettings
    {
        public List<DirectPrinterSettings> DirectPrinters { get; set; } = new List<DirectPrinterSettings>();
    }
}
