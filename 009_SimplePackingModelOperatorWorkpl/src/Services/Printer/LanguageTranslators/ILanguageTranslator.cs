using System.Drawing;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer.LanguageTranslators
{
    /// <summary>
    /// Turns a label bitmap (1 bit per pixel, dark pixels printed) into the commands of one
    /// printer language that print it copies times. Language is the name PrintingSettings gives.
    /// </summary>
    public interface ILanguageTranslator
    {
        string Language { get; }

        byte[] Translate(Bitmap label, int dpi, int copies);
    }
}
