using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer.LanguageTranslators
{
    /// <summary>
    /// Easy Plug: label size in millimetres (#IMS), the label written into the image buffer at
    /// the origin as dot lines in hex from the bottom line to the top (#YI), #Q copies, #G to end.
    /// </summary>
    class EasyPlugTranslator : ILanguageTranslator
    {
        public string Language => "EasyPlug";

        public byte[] Translate(Bitmap label, int dpi, int copies)
        {
            var rows = LabelBitmap.ToRows(label);
            var width = (label.Width * 25.4 / dpi).ToString("0.##", CultureInfo.InvariantCulture);
            var height = (label.Height * 25.4 / dpi).ToString("0.##", CultureInfo.InvariantCulture);

            var easyPlug = new StringBuilder();
            easyPlug.Append("#!A1\n");
            easyPlug.Append($"#IMS{width}/{height}\n");
            easyPlug.Append("#ER\n");
            easyPlug.Append("#T0#J0\n");
            easyPlug.Append($"#YI{rows.Length}");
            foreach (var row in rows.Reverse())
            {
                easyPlug.Append('/');
                easyPlug.Append(string.Concat(row.Select(b => b.ToString("X2"))));
            }
            easyPlug.Append('\n');
            easyPlug.Append($"#Q{copies}/\n");
            easyPlug.Append("#G\n");
            return Encoding.ASCII.GetBytes(easyPlug.ToString());
        }
    }
}
