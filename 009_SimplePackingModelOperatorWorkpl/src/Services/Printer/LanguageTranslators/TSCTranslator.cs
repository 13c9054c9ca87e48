using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer.LanguageTranslators
{
    /// <summary>
    /// TSPL: SIZE in millimetres, the label as one binary BITMAP at the origin (a cleared bit is
    /// printed in TSPL, so the rows are inverted), PRINT 1,copies.
    /// </summary>
    class TSCTranslator : ILanguageTranslator
    {
        public string Language => "TSC";

        public byte[] Translate(Bitmap label, int dpi, int copies)
        {
            var rows = LabelBitmap.ToRows(label);
            var bytesPerRow = (label.Width + 7) / 8;
            var width = (label.Width * 25.4 / dpi).ToString("0.##", CultureInfo.InvariantCulture);
            var height = (label.Height * 25.4 / dpi).ToString("0.##", CultureInfo.InvariantCulture);

            using var stream = new MemoryStream();
            void Write(string text)
            {
                var bytes = Encoding.ASCII.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            }

            Write($"SIZE {width} mm,{height} mm\r\n");
            Write("CLS\r\n");
            Write($"BITMAP 0,0,{bytesPerRow},{rows.Length},0,");
            foreach (var row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                    stream.WriteByte((byte)~row[i]);
            }
            Write("\r\n");
            Write($"PRINT 1,{copies}\r\n");
            return stream.ToArray();
        }
    }
}
