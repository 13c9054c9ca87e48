/*
 * Holds a font as plain serializable data so it can travel inside saved templates: the family
 * name, size, style and unit as enum names, the GDI settings, and the font file's name and bytes.
 * One constructor captures all of this from a live Font through IFontsService. The ISerializable
 * pair writes and reads the same eight keys. GetFont turns the stored data back into a Font
 * through the service. The stored bytes are what FontsService.ExtractFont writes back out as a
 * font file.
 */
using static Common.Labels.Utils;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace Common.Fonts
{
	[Serializable]
	public class FontEx : ISerializable
	{
		public string FontFamilyName { get; set; }

		public float FontSize { get; set; }

		public string FontStyle { get; set; }

		public string GraphicsUnit { get; set; }

		public byte GdiCharSet { get; set; }

		public bool GdiVerticalFont { get; set; }

		public string FileName { get; set; }
		public byte[] FontData { get; set; }


		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			info.AddValue("FontFamilyName", FontFamilyName);
			info.AddValue("FontSize", FontSize);
			info.AddValue("FontStyle", FontStyle);
			info.AddValue("GraphicsUnit", GraphicsUnit);
			info.AddValue("GdiCharSet", GdiCharSet);
			info.AddValue("GdiVerticalFont", GdiVerticalFont);
			info.AddValue("FileName", FileName);
			info.AddValue("FontData", FontData);
		}

		public FontEx(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			FontFamilyName = info.GetString("FontFamilyName");
			// FontSize was written as a float; GetDouble converts it and the cast returns it to
			// float.
			FontSize = (float)info.GetDouble("FontSize");
			FontStyle = info.GetString("FontStyle");
			GraphicsUnit = info.GetString("GraphicsUnit");
			GdiCharSet = info.GetByte("GdiCharSet");
			GdiVerticalFont = info.GetBoolean("GdiVerticalFont");
			FileName = info.GetString("FileName");
			FontData = (byte[])info.GetValue("FontData", typeof(byte[]));
		}

		public FontEx()
		{

		}

		public FontEx(Font font, IFontsService fontsService)
		{
			FontFamilyName = font.FontFamily.Name;
			FontSize = font.Size;
			FontStyle = font.Style.ToString();
			GraphicsUnit = font.Unit.ToString();
			GdiCharSet = font.GdiCharSet;
			GdiVerticalFont = font.GdiVerticalFont;
			// GetFontFileNameByName must run before GetFontDataByName, because it builds the
			// service's lookup on first use and the next line relies on that lookup.
			FileName = Path.GetFileName(fontsService.GetFontFileNameByName(FontFamilyName));
			FontData = fontsService.GetFontDataByName(FontFamilyName);
		}

		public Font GetFont(IFontsService fontService)
		{
			// A FontEx made with the parameterless constructor has no style, so GetFont returns
			// null instead of parsing.
			if (FontStyle == null)
			{
				return null;
			}
			var fontStyle = EnumSerializationHelper.FromString<FontStyle>(FontStyle);
			var graphicsUnit = EnumSerializationHelper.FromString<GraphicsUnit>(GraphicsUnit);
			return fontService.GetFont(FontFamilyName, FontSize, fontStyle, graphicsUnit, GdiCharSet, GdiVerticalFont);
		}

	}

}
