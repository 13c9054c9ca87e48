namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// One label printer listening for raw commands on Address:Port. Language names the
    /// ILanguageTranslator its commands are made by (ZPL, TSC or EasyPlug).
    /// </summary>
    public class DirectPrinterSettings
    {
        public string Name { get; set; }

        public string Address { get; set; }

        public int Port { get; set; } = 9100;

        public string Language { get; set; } = "ZPL";

        public int DPI { get; set; } = 203;
    }
}
