using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common.Utils
{
    /// <summary>
    /// Folders of the operator's program and small helpers shared by the programs.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The operator program's own folder under the user's local application data.
        /// </summary>
        public static string SPDDir => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SimplePackingDesktop");

        /// <summary>
        /// The folder the opened project is unpacked into.
        /// </summary>
        public static string CurrentProjectDir => Path.Combine(SPDDir, "CurrentProject");

        /// <summary>
        /// Adds the TrueType and OpenType font files of a folder to the list. A folder that does not exist adds
        /// nothing.
        /// </summary>
        public static void AddFonts(string directory, List<string> fontFiles)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }
            fontFiles.AddRange(Directory.GetFiles(directory)
                .Where(x => new[] { ".ttf", ".otf" }.Contains(Path.GetExtension(x).ToLowerInvariant())));
        }

        /// <summary>
        /// Copies the packing list templates shipped in the program's PackingLists folder to the operator's
        /// folder, keeping the ones already there.
        /// </summary>
        public static void UploadDefaultPackingLists()
        {
            var sourceDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PackingLists");
            if (!Directory.Exists(sourceDir))
            {
                return;
            }
            var targetDir = Path.Combine(SPDDir, "PackingLists");
            Directory.CreateDirectory(targetDir);
            foreach (var file in Directory.GetFiles(sourceDir))
            {
                var target = Path.Combine(targetDir, Path.GetFileName(file));
                if (!File.Exists(target))
                {
                    File.Copy(file, target);
                }
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when a value is given and lies in none of the ranges.
        /// </summary>
        public static void CheckRange(int? value, string name, Range[] ranges)
        {
            if (value.HasValue && !ranges.Any(x => x.Contains(value.Value)))
            {
                throw new ArgumentOutOfRangeException(name, value, string.Format("{0}: допустимые значения {1}", name,
                    string.Join(", ", ranges.Select(x => x.Min + "-" + x.Max))));
            }
        }
    }
}
