/*
 * Turns a label bitmap into one ZPL job whose graphic field holds every row as uppercase hex, two
 * characters per byte.
 */
using System.Drawing;
using System.Linq;
using System.Text;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer.LanguageTranslators
{
    /// <summary>
    /// ZPL II: the label as one ^GF graphic field in ASCII hex at the origin, ^PQ copies.
    /// </summary>
    class ZPLTranslator : ILanguageTranslator
    {
        public string Language => "ZPL";

        public byte[] Translate(Bitmap label, int dpi, int copies)
        {
            var rows = LabelBitmap.ToRows(label);
            // Rows round up to whole bytes: a 203-pixel width gives (203+7)/8 = 26 bytes per row.
            var bytesPerRow = (label.Width + 7) / 8;
            // The ^GFA header declares this count, so each row from ToRows must be bytesPerRow
            // long; 26 bytes times 300 rows declares 7800 bytes, written as 15600 hex characters.
            var totalBytes = bytesPerRow * rows.Length;

            var zpl = new StringBuilder();
            zpl.Append("^XA\n");
            zpl.Append($"^PW{label.Width}\n");
            zpl.Append($"^LL{label.Height}\n");
            zpl.Append($"^FO0,0^GFA,{totalBytes},{totalBytes},{bytesPerRow},");
            foreach (var row in rows)
                zpl.Append(string.Concat(row.Select(b => b.ToString("X2"))));
            zpl.Append("^FS\n");
            zpl.Append($"^PQ{copies}\n");
            zpl.Append("^XZ\n");
            return Encoding.ASCII.GetBytes(zpl.ToString());
        }
    }
}
