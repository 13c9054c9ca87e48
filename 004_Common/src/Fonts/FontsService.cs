/*
 * Finds font files on disk, maps each font family name to the file that provides it, and turns a
 * requested family, size and style into a Font. MakeCollection builds the map lazily, on the first
 * lookup that finds it empty. GetFont tries the system-installed fonts first and only then loads
 * the mapped file into a private collection kept for reuse. Clear empties the map so the next
 * lookup rebuilds it, and Refresh does both steps at once. ExtractFont writes font bytes stored in
 * templates into the application's fonts folder, which MakeCollection also scans.
 */
using Melvania.Logs;
using Common.Label;
using Common.Labels;
using Common.Utils;
using DevExpress.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
namespace Common.Fonts
{
	public class FontsService : IFontsService
	{
		PrivateFontCollection m_localFontsCollection;
		PrivateFontCollection m_remoteFontsCollection;

		IDictionary<string, string> m_fontToFileName;
		IDictionary<string, byte[]> m_knownFonts;
		private string m_appDir;

		public FontsService(string appDir)
		{
			m_appDir = appDir;
		}

		/// <summary>
		/// Scans these folders in order: the Fonts folder beside the assembly, the application
		/// fonts folder, the system fonts folder, every folder under /usr/share/fonts on Unix, and
		/// the per-user Windows fonts folder. Each family is assigned, not added, so a family found
		/// in several files maps to the file found last.
		/// </summary>
		void MakeCollection()
		{
			m_localFontsCollection = new PrivateFontCollection();
			m_remoteFontsCollection = new PrivateFontCollection();
			m_fontToFileName = new Dictionary<string, string>();
			m_knownFonts = new Dictionary<string, byte[]>();

			var fonts = new List<string>();
			// CodeBase is a file URI; its local path gives the assembly directory on any system.
			var directoryPath = Path.Combine(Path.GetDirectoryName(new Uri(GetType().Assembly.GetName().CodeBase).LocalPath), "Fonts");
			if (Directory.Exists(directoryPath))
			{
				Utils.Utils.AddFonts(directoryPath, fonts);
			}

			if (m_appDir.Contains("SimplePackingDesktop"))
			{
				directoryPath = Path.Combine(m_appDir,
					 @"CurrentProject\Fonts\");
			}
			else
			{
				directoryPath = Path.Combine(m_appDir,
						"Fonts\\");
			}
			if (Directory.Exists(directoryPath))
			{
				Utils.Utils.AddFonts(directoryPath, fonts);
			}
			directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
			Utils.Utils.AddFonts(directoryPath, fonts);
			// Mono has no Windows fonts folder: the installed fonts are in the system's font folders.
			if (Environment.OSVersion.Platform == PlatformID.Unix && Directory.Exists("/usr/share/fonts"))
			{
				Directory.GetDirectories("/usr/share/fonts", "*", SearchOption.AllDirectories).ToList().ForEach(x => Utils.Utils.AddFonts(x, fonts));
			}
			directoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft\Windows") + @"\Fonts\";
			if (Directory.Exists(directoryPath))
			{
				Utils.Utils.AddFonts(directoryPath, fonts);
			}
			// Distinct only drops repeated paths. Each file is opened in a throwaway collection
			// just to read its family names, and the empty catch skips any file that fails to
			// load.
			fonts.Distinct().ToList().ForEach(x =>
			{
				try
				{
					string familyName = Path.GetFileNameWithoutExtension(x);
					if (!string.IsNullOrEmpty(familyName) && !string.IsNullOrWhiteSpace(familyName))
					{
						using (PrivateFontCollection privateFontCollection = new PrivateFontCollection())
						{
							privateFontCollection.AddFontFile(x);

							if (privateFontCollection.Families.Length == 0 || string.IsNullOrEmpty(privateFontCollection.Families[0].Name))
							{
								return;
							}
							privateFontCollection.Families.ForEach(z =>
							 {
								 m_fontToFileName[z.Name] = x;
							 });
						}
					}
				}
				catch
				{
				}
			});
		}

		public IList<string> FontFamilies => m_fontToFileName.Keys.OrderBy(q => q).ToList();




		/// <summary>
		/// Only bytes cached in m_knownFonts or files in the map are found; an unknown family
		/// throws KeyNotFoundException.
		/// </summary>
		public byte[] GetFontDataByName(string family)
		{
			if (m_knownFonts.ContainsKey(family))
			{
				return m_knownFonts[family];
			}
			return File.ReadAllBytes(m_fontToFileName[family]);
		}

		public string GetFontFileNameByName(string family)
		{
			if (m_fontToFileName == null || m_fontToFileName.Count == 0)
			{
				MakeCollection();
			}
			return m_fontToFileName[family];
		}

		public Font GetFont(string fontFamilyName, float size, FontStyle style, GraphicsUnit unit, byte gdiCharSet, bool gdiVerticalFont)
		{
			using (System.Drawing.Text.InstalledFontCollection installedFonts = new System.Drawing.Text.InstalledFontCollection())
			{
				var fontFamily = installedFonts.Families.FirstOrDefault(x => x.Name == fontFamilyName);
				if (fontFamily != null)
				{
					// An installed family that lacks the style returns null without falling back
					// to the private collection.
					if (fontFamily.IsStyleAvailable(style))
					{
						return new Font(fontFamily, size, style, unit, gdiCharSet, gdiVerticalFont);
					}
					return null;
				}

				if (m_fontToFileName == null || m_fontToFileName.Count == 0)
				{
					MakeCollection();
				}
				fontFamily = m_remoteFontsCollection.Families.FirstOrDefault(x => x.Name == fontFamilyName);
				if (fontFamily == null)
				{
					// The file is added only on the first request for this family; an unmapped
					// name throws KeyNotFoundException here.
					var fileName = m_fontToFileName[fontFamilyName];
					m_remoteFontsCollection.AddFontFile(fileName);

					fontFamily = m_remoteFontsCollection.Families.FirstOrDefault(x => x.Name == fontFamilyName);
				}
				if (fontFamily != null && fontFamily.IsStyleAvailable(style))
				{
					return new Font(fontFamily, size, style, unit, gdiCharSet, gdiVerticalFont);
				}
				return null;
			}
		}

		public void Clear()
		{
			if (m_knownFonts != null)
			{
				m_knownFonts.Clear();
			}
			if (m_fontToFileName != null)
			{
				m_fontToFileName.Clear();
			}
			if (m_remoteFontsCollection != null)
			{
				// The collections are disposed but the fields still hold them, so Refresh follows
				// this with MakeCollection to replace them.
				m_remoteFontsCollection.Dispose();
			}
			if (m_localFontsCollection != null)
			{
				m_localFontsCollection.Dispose();
			}
		}

		public void Refresh()
		{
			Clear();
			MakeCollection();
		}

		/// <summary>
		/// Извлечение файлов шрифтов из бинарных данных этих шрифтов
		/// </summary>
		public void ExtractFont(List<Template> templates)
		{
			// Извлечение файлов
			var fontsDir = string.Empty;
			if (m_appDir.Contains("SimplePackingDesktop"))
			{
				fontsDir = Path.Combine(m_appDir, @"CurrentProject\Fonts\");
			}
			else
			{
				fontsDir = Path.Combine(m_appDir, "Fonts\\");
			}
			if (Directory.Exists(fontsDir))
			{
				// The folder is emptied first, so only fonts from the given templates remain.
				// Together with the File.Exists check below, the first item carrying a given file
				// name decides the bytes written.
				Directory.Delete(fontsDir, true);
			}
			Directory.CreateDirectory(fontsDir);
			templates.ForEach(template =>
			{
				template.LabelTemplate2024s.SelectMany(y => y.Items.OfType<TextBoxLabel>())
					.Where(x => !string.IsNullOrWhiteSpace(x.FontEx?.FileName))
					.ForEach(x =>
					{
						if (x.FontEx != null)
						{
							var path = Path.Combine(fontsDir, x.FontEx.FileName);
							// FileName comes from template data, so a name such as ..\x.ttf that
							// resolves outside the folder is not written.
							if (IsInsideFolder(fontsDir, path) && !File.Exists(path))
							{
								File.WriteAllBytes(path, x.FontEx.FontData);
							}
						}
					});
				template.LabelTemplate2024s.SelectMany(y => y.Items.OfType<BarcodeLabel>())
					.Where(x => !string.IsNullOrWhiteSpace(x.FontEx?.FileName))
					.ForEach(x =>
					{
						if (x.FontEx != null)
						{
							var path = Path.Combine(fontsDir, x.FontEx.FileName);
							if (IsInsideFolder(fontsDir, path) && !File.Exists(path))
							{
								File.WriteAllBytes(path, x.FontEx.FontData);
							}
						}
					});
			});
		}

		private static bool IsInsideFolder(string folder, string path)
		{
			var root = Path.GetFullPath(folder);
			// The trailing separator stops a sibling path such as C:\app\Fonts2\a.ttf from
			// matching the root C:\app\Fonts.
			if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}
			return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
	}
}
