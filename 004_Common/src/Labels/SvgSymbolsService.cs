/*
 * Builds a catalogue of SVG symbol files keyed by file name without extension. Files are gathered
 * first from an SvgSymbols folder beside the assembly, then from one under the user's
 * application-data folder for the given app. For each accepted file, the Base64 MD5 hash of its
 * contents is recorded. A file whose bytes match an already accepted file is skipped even under
 * another name, and a name that is already taken keeps its first file. Exist checks a file or a
 * byte array against the hashes, and GetSvgSymbolFilePathByName maps a name back to its path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace Common.Labels
{
    public class SvgSymbolsService
    {
        /// <summary>
        /// Maps each symbol name to its full file path.
        /// </summary>
        private Dictionary<string, string> m_svgSymbolsDictionary;
        /// <summary>
        /// Content hashes of every accepted file, used to detect duplicates by content.
        /// </summary>
        private List<string> m_hashs;

        public SvgSymbolsService(string app)
        {
            m_svgSymbolsDictionary = new Dictionary<string, string>();
            m_hashs = new List<string>();

            // CodeBase is a URI; its local path gives the assembly's folder on any system.
            string searchpath = Path.Combine(Path.GetDirectoryName(new Uri(this.GetType().Assembly.GetName().CodeBase).LocalPath), "SvgSymbols");

            List<string> list = new List<string>();

            if (Directory.Exists(searchpath))
            {
                list.AddRange(Directory.GetFiles(searchpath, "*.svg"));
            }

            // The second folder is ApplicationData\app\SvgSymbols\; its files are listed after the
            // assembly folder's, so on a name clash the assembly folder's file wins.
            searchpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), app) + "\\SvgSymbols\\";
            if (Directory.Exists(searchpath))
            {
                list.AddRange(Directory.GetFiles(searchpath, "*.svg"));
            }

            // Distinct removes only identical path strings; the same content under another path is
            // caught by the hash check instead.
            list.Distinct().ToList()
                .ForEach(x =>
                        {
                            string fileName = Path.GetFileNameWithoutExtension(x);
                            if (!Exist(x) && !m_svgSymbolsDictionary.ContainsKey(fileName))
                            {
                                m_svgSymbolsDictionary.Add(fileName, x);
                                m_hashs.Add(GetHash(x));
                            }
                        });
        }

        /// <summary>
        /// Reads and hashes the whole file on each call, so it throws if the file cannot be read.
        /// </summary>
        public bool Exist(string fileName)
        {
            if (m_hashs.Contains(GetHash(fileName)))
                return true;

            return false;
        }

        private string GetHash(string fileName)
        {
            var content = File.ReadAllBytes(fileName);
            content = MD5.Create().ComputeHash(content);
            return Convert.ToBase64String(content);
        }

        /// <summary>
        /// value is a file path; the entry is ignored when its contents or its key are already
        /// present.
        /// </summary>
        public void AddSvgSymbol(string key, string value)
        {
            if (!Exist(value) && !m_svgSymbolsDictionary.ContainsKey(key))
            {
                m_svgSymbolsDictionary.Add(key, value);
                m_hashs.Add(GetHash(value));
            }
        }

        public string GetSvgSymbolFilePathByName(string svgSymbolName)
        {
            // The extension is stripped, so "arrow.svg" and "arrow" find the same entry.
            svgSymbolName = Path.GetFileNameWithoutExtension(svgSymbolName);
            if (m_svgSymbolsDictionary.Keys.Contains(svgSymbolName))
            {
                return m_svgSymbolsDictionary[svgSymbolName];
            }

            // An unknown name throws FileNotFoundException with the name plus .svg as its message.
            throw new FileNotFoundException(string.Format("{0}.svg", svgSymbolName));
        }

        public List<string> SvgSymbols()
        {
            return m_svgSymbolsDictionary.Keys.ToList();
        }

        public bool Exist(byte[] bytes)
        {
            // Null or empty input is never reported as present.
            if (bytes == null)
            {
                return false;
            }

            if (bytes.Length == 0)
            {
                return false;
            }

            bytes = MD5.Create().ComputeHash(bytes);
            var hash = Convert.ToBase64String(bytes);
            return m_hashs.Contains(hash);
        }
    }
}
