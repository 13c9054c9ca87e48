/*
 * Keeps application settings as string pairs, both in memory and in sp_settings.xml inside
 * Utils.SPDDir. In the file, each pair is one child element of the root, whose name is the key and
 * whose text is the value. The single instance is built on first use of Instance and loads the
 * file at that point. Typed properties parse the strings on every read and write them back through
 * the private indexer. Every assignment saves the whole file at once and raises PropertyChanged
 * with the property name. Missing values fall back to defaults: false for most flags, true for
 * IsPrintPortionLabel, 0 for UpdateChannel and null for plain strings.
 */
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

using Common.Utils;

namespace SimplePackingDesktop
{
    internal class Settings : INotifyPropertyChanged
    {
        /// <summary>
        /// Key names used as XML element names. The ones built with nameof equal the property
        /// names.
        /// </summary>
        public const string ScaleIdName = "ScaleId";
        public const string PrintByStableName = "PrintByStable";

        public const string MinStableWeightName = "MinStableWeight";
        public const string PrintOnScannerName = nameof(PrintOnScanner);

        public const string WeightProcessorName = "WeightProcessor";

        public const string FastBoxClosingName = nameof(FastBoxClosing);

        public const string FastPalletClosingName = nameof(FastPalletClosing);

        public const string AskNumberOfCopiesName = nameof(AskNumberOfCopies);


        /// <summary>
        /// Created by Instance on first access and reused after that.
        /// </summary>
        static Settings mS_Settings;

        /// <summary>
        /// Maps each key to its raw string value. Keys become XML element names in Save, so each
        /// must be a valid XML name.
        /// </summary>
        private readonly Dictionary<string, string> m_settings = new Dictionary<string, string>();

        /// <summary>
        /// A relative name; GetSettingsFileName joins it with Utils.SPDDir on each load and save.
        /// </summary>
        private readonly string m_fileSettingsPath = "sp_settings.xml";

        public static Settings Instance => mS_Settings ?? (mS_Settings = new Settings());

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the property name is passed to listeners; newValue is not forwarded.
        /// </summary>
        private void OnPropertyChanged(string propertyName, object newValue)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public enum WeightProcessors
        {
            Bizerba,

            ZeroRequeired,

            LessThanMinimum
        }

        #region Свойства, не используемые напрямую

        public bool IsSingleModeSaveCounters
        {
            get
            {
                // An absent key parses as "False". bool.TryParse ignores case, so "true" and
                // "TRUE" both read as true, and any other text reads as false. Setters store
                // "True" or "False".
                if (!bool.TryParse(Instance[nameof(IsSingleModeSaveCounters)] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                // Writing goes through this[...] while reading uses Instance[...]. Both reach the
                // one instance, since the constructor is private and only Instance calls it.
                this[nameof(IsSingleModeSaveCounters)] = value.ToString();
                OnPropertyChanged(nameof(IsSingleModeSaveCounters), value);
            }
        }

        public bool PrintOnScanner
        {
            get
            {
                if (!bool.TryParse(Instance[PrintOnScannerName] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[PrintOnScannerName] = value.ToString();
                OnPropertyChanged(PrintOnScannerName, value);
            }
        }

        public bool FastBoxClosing
        {
            get
            {
                if (!bool.TryParse(Instance[FastBoxClosingName] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[FastBoxClosingName] = value.ToString();
                OnPropertyChanged(FastBoxClosingName, value);
            }
        }

        public bool FastPalletClosing
        {
            get
            {
                if (!bool.TryParse(Instance[FastPalletClosingName] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[FastPalletClosingName] = value.ToString();
                OnPropertyChanged(FastPalletClosingName, value);
            }
        }

        /// <summary>
        /// Returns null when never set. Printer compares this value with the Ids of the enumerated
        /// printers.
        /// </summary>
        public string PrinterPortionId
        {
            get
            {
                return this["PrinterPortionId"];
            }
            set
            {
                this["PrinterPortionId"] = value;
                OnPropertyChanged(nameof(PrinterPortionId), value);
            }
        }

        public string Language
        {
            get
            {
                return this[nameof(Language)];
            }
            set
            {
                this[nameof(Language)] = value;
                OnPropertyChanged(nameof(Language), value);
            }
        }

        public bool AskNumberOfCopies
        {
            get
            {
                if (!bool.TryParse(Instance[AskNumberOfCopiesName] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[AskNumberOfCopiesName] = value.ToString();
                OnPropertyChanged(AskNumberOfCopiesName, value);
            }
        }
        public bool CheckUpdates
        {
            get
            {
                if (!bool.TryParse(Instance[nameof(CheckUpdates)] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[nameof(CheckUpdates)] = value.ToString();
                OnPropertyChanged(nameof(CheckUpdates), value);
            }
        }

        public int UpdateChannel
        {
            get
            {
                // An absent key gives "0", and unparsable text also gives 0, because TryParse sets
                // result to 0 on failure. Writing and parsing both follow the current culture; for
                // example, 2 is stored as "2".
                int.TryParse(Instance[nameof(UpdateChannel)] ?? "0", out int result);
                return result;
            }
            set
            {
                this[nameof(UpdateChannel)] = value.ToString(CultureInfo.CurrentCulture);
                OnPropertyChanged(nameof(UpdateChannel), value);
            }
        }

        public bool IsUseScanner
        {
            get
            {
                // Absent or unparsable values read as false, because TryParse overwrites the
                // initial true.
                bool result = true;
                if (!bool.TryParse(Instance[nameof(IsUseScanner)] ?? bool.FalseString, out result))
                    result = false;
                return result;
            }
            set
            {
                this[nameof(IsUseScanner)] = value.ToString();
                OnPropertyChanged(nameof(IsUseScanner), value);
            }
        }

        public string MagazinFileName
        {
            get
            {
                // A blank or whitespace value is replaced by SPDDir\log.csv, which is stored,
                // saved to disk and announced from the getter, so the first read writes the
                // settings file.
                string result = this[nameof(MagazinFileName)];
                if (string.IsNullOrWhiteSpace(result))
                {
                    result = Path.Combine(Utils.SPDDir, "log.csv");
                    this[nameof(MagazinFileName)] = result;
                    OnPropertyChanged(nameof(MagazinFileName), result);
                }
                return result;
            }
            set
            {
                this[nameof(MagazinFileName)] = value;
                OnPropertyChanged(nameof(MagazinFileName), value);
            }
        }

        public string ProductsPrintModeLogFileName
        {
            get
            {
                // Follows the same pattern as MagazinFileName, with products_print_mode_log.csv as
                // the default.
                string result = this[nameof(ProductsPrintModeLogFileName)];
                if (string.IsNullOrWhiteSpace(result))
                {
                    result = Path.Combine(Utils.SPDDir, "products_print_mode_log.csv");
                    this[nameof(ProductsPrintModeLogFileName)] = result;
                    OnPropertyChanged(nameof(ProductsPrintModeLogFileName), result);
                }
                return result;
            }
            set
            {
                this[nameof(ProductsPrintModeLogFileName)] = value;
                OnPropertyChanged(nameof(ProductsPrintModeLogFileName), value);
            }
        }

        public string PLUKeyboard
        {
            get
            {
                return this[nameof(PLUKeyboard)];
            }
            set
            {
                this[nameof(PLUKeyboard)] = value;
                OnPropertyChanged(nameof(PLUKeyboard), value);
            }
        }

        public bool IsUsedPLUKeyboard
        {
            get
            {
                if (!bool.TryParse(Instance[nameof(IsUsedPLUKeyboard)] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[nameof(IsUsedPLUKeyboard)] = value.ToString();
                OnPropertyChanged(nameof(IsUsedPLUKeyboard), value);
            }
        }
        /// <summary>
        /// Read by Printer when it assigns the box printer; returns null when never set.
        /// </summary>
        public string PrinterBoxId
        {
            get
            {
                return this[nameof(PrinterBoxId)];
            }
            set
            {
                this[nameof(PrinterBoxId)] = value;
                OnPropertyChanged(nameof(PrinterBoxId), value);
            }
        }

        public string PrinterPalletId
        {
            get
            {
                return this[nameof(PrinterPalletId)];
            }
            set
            {
                this[nameof(PrinterPalletId)] = value;
                OnPropertyChanged(nameof(PrinterPalletId), value);
            }
        }

        public bool IsGroupModeSaveCounters
        {
            get
            {
                if (!bool.TryParse(Instance[nameof(IsGroupModeSaveCounters)] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[nameof(IsGroupModeSaveCounters)] = value.ToString();
                OnPropertyChanged(nameof(IsGroupModeSaveCounters), value);
            }
        }

        public bool IsProductModeSaveCounters
        {
            get
            {
                if (!bool.TryParse(Instance[nameof(IsProductModeSaveCounters)] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[nameof(IsProductModeSaveCounters)] = value.ToString();
                OnPropertyChanged(nameof(IsProductModeSaveCounters), value);
            }
        }

        public bool ComparatorMode
        {
            get
            {
                if (!bool.TryParse(Instance[nameof(ComparatorMode)] ?? bool.FalseString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[nameof(ComparatorMode)] = value.ToString();
                OnPropertyChanged(nameof(ComparatorMode), value);
            }
        }

        public bool IsPrintPortionLabel
        {
            get
            {
                // Unlike the other flags, an absent key defaults to "True". Text that is present
                // but not a boolean still reads as false.
                if (!bool.TryParse(Instance[nameof(IsPrintPortionLabel)] ?? bool.TrueString, out var result))
                    result = false;
                return result;
            }
            set
            {
                this[nameof(IsPrintPortionLabel)] = value.ToString();
                OnPropertyChanged(nameof(IsPrintPortionLabel), value);
            }
        }
        #endregion

        private Settings()
        {
            // Without a file, the dictionary stays empty and every property returns its default.
            // The first Save creates the file.
            string fileName = GetSettingsFileName();
            if (!File.Exists(fileName))
                return;
            XDocument document;
            using (StreamReader sr = File.OpenText(fileName))
            {
                // The reader is read to the end inside the using, so the file is closed once
                // loading finishes.
                document = XDocument.Load(System.Xml.XmlReader.Create(sr));
            }
            // Every child element of the root becomes one entry, keyed by its local name, and the
            // root's own name is not checked. XElement.Value joins all the text inside the
            // element.
            var settings = from x in document.Root.Elements()
                           select new { Key = x.Name.LocalName, Value = x.Value };
            foreach (var opt in settings)
            {
                // Dictionary.Add throws ArgumentException when the file holds two elements with
                // the same name, and that exception propagates to the first caller of Instance.
                m_settings.Add(opt.Key, opt.Value);
            }
        }

        private string GetSettingsFileName()
        {
            string fn = Path.Combine(Utils.SPDDir, m_fileSettingsPath);
            // Creates SPDDir on demand, so both loading and saving can rely on the folder
            // existing.
            if (!Directory.Exists(Path.GetDirectoryName(fn)))
                Directory.CreateDirectory(Path.GetDirectoryName(fn));
            return fn;
        }

        private string this[string key]
        {
            get
            {
                // An absent key yields null, which the typed getters turn into their defaults.
                if (m_settings.ContainsKey(key))
                    return m_settings[key];
                else
                    return null;
            }
            set
            {
                if (m_settings.ContainsKey(key))
                    m_settings[key] = value;
                else
                    m_settings.Add(key, value);
                // Each assignment rewrites the whole file immediately, so setting several
                // properties in a row saves once per property.
                Save();
            }
        }

        public void Save()
        {
            // The document is rebuilt from all entries under a root named Settings, and it
            // overwrites the file.
            XDocument settingsDacument = new XDocument();
            XElement settingsRoot = new XElement("Settings");
            foreach (var keyPair in m_settings)
            {
                // A null value produces an empty element, which loads back as an empty string
                // rather than null.
                XElement settingsElement = new XElement(keyPair.Key, keyPair.Value);
                settingsRoot.Add(settingsElement);
            }
            settingsDacument.Add(settingsRoot);
            settingsDacument.Save(GetSettingsFileName());
        }
    }
}
