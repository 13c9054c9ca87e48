/*
 * Gathers font files from the application's Fonts folder, the per-user SimplePackingDesktop\Fonts
 * folder, the system Fonts folder and the per-user Windows Fonts folder into one
 * PrivateFontCollection during construction. GetFont turns a name such as "Arial Bold" into a
 * Font, taking the family from that collection when it has one and otherwise asking the system by
 * name. Clear disposes the collection, so it comes after the last GetFont.
 */
using System.Drawing;
using System.Drawing.Text;
using System.IO;

using Common.Utils;


namespace SimplePackingDesktop
{
    public class FontsManager
    {
        public PrivateFontCollection PrivateFontCollection { get; private set; } = new PrivateFontCollection();

        public FontsManager()
        {
            LoadFonts();
        }

        void LoadFonts()
        {
            List<string> fontFiles = new List<string>();
            string dir = Path.GetDirectoryName(GetType().Assembly.GetName().CodeBase.Replace("file:///", string.Empty));
            dir = Path.Combine(dir, "Fonts");
            if (Directory.Exists(dir))
            {
                Utils.AddFonts(dir, fontFiles);
            }
            dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SimplePackingDesktop") + @"\Fonts\";
            if (Directory.Exists(dir))
            {
                Utils.AddFonts(dir, fontFiles);
            }
            dir = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // Unlike the other folders, the system Fonts folder is scanned without first checking
            // that it exists.
            Utils.AddFonts(dir, fontFiles);
            dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft\Windows") + @"\Fonts\";
            if (Directory.Exists(dir))
            {
                Utils.AddFonts(dir, fontFiles);
            }
            // Distinct drops paths that were found twice, compared as exact strings. A file that
            // cannot be loaded is logged as a warning and skipped, so one bad font does not stop
            // the rest.
            fontFiles.Distinct().ToList().ForEach((x) =>
            {
                try
                {
                    PrivateFontCollection.AddFontFile(x);
                }
                catch
                {
                    Melvania.Logs.Logger.Warning("Шрифт отсутствует или не поддерживается " + x);
                }
            });
        }

        public Font GetFont(string font, float emSize)
        {
            FontStyle fs = FontStyle.Regular;
            // Every FontStyle name found anywhere in the string is cut out and OR-ed into the
            // style. For example, "Arial Bold Italic" becomes "Arial" with Bold|Italic. "Regular"
            // is only removed, because its value is zero.
            foreach (var s in typeof(FontStyle).GetEnumNames())
            {
                if (font.Contains(s))
                {
                    font = font.Replace(s, string.Empty);
                    fs |= (FontStyle)Enum.Parse(typeof(FontStyle), s);
                }
            }
            font = font.Trim();
            FontFamily family = PrivateFontCollection.Families.FirstOrDefault(x => x.Name == font);
            if (family != null)
            {
                return new Font(family, emSize, fs);
            }
            return new Font(font, emSize, fs);
        }

        internal void Clear()
        {
            PrivateFontCollection.Dispose();
        }
    }
}
