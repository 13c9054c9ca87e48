using SimplePacking.Model.Common.Services.ApplicationData;
using System;
using System.IO;

namespace SimplePacking
{
    /// <summary>
    /// The editor's folders and names: configs and log under the user's roaming SimplePacking folder.
    /// </summary>
    class ApplicationData : IApplicationData
    {
        public string ConfigDirectory => Path.Combine(ApplicationDirectory, "configs");

        public Version Version { get { return GetType().Assembly.GetName().Version; } }
        public string LicenseRtf { get { return " "; } }
        public string CopyRight { get { return $"Copyright © ООО Пример 2014 - {DateTime.Now.Year}"; } }
        public string Name { get { return "SimplePacking"; } }

        /// <summary>
        /// Only builds the path; nothing here creates the folder.
        /// </summary>
        public string ApplicationDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SimplePacking");

        public string LogFilePath => Path.Combine(ApplicationDirectory, "log.txt");
    }
}
