using System.Collections.Generic;
using System.Drawing;
using Common.Label;

namespace Common.Fonts
{
    /// <summary>
    /// Finds font files by family name and writes the fonts that label templates carry into the project's fonts
    /// folder.
    /// </summary>
    public interface IFontsService
    {
        IList<string> FontFamilies { get; }

        byte[] GetFontDataByName(string family);

        string GetFontFileNameByName(string family);

        Font GetFont(string fontFamilyName, float size, FontStyle style, GraphicsUnit unit, byte gdiCharSet, bool gdiVerticalFont);

        void Clear();

        void Refresh();

        void ExtractFont(List<Template> templates);
    }
}
