using SimplePacking.Model.Common.Services.ApplicationData;
using System;
using System.IO;

namespace SimplePackingDesktop
{
    class ApplicationData : IApplicationData
    {
        /// <summary>
        /// Built by string concatenation rather than Path.Combine, so the result ends with a
        /// trailing backslash.
        /// </summary>
        public string ConfigDirectory => ApplicationDirectory + @"\configs\";

        public Version Version { get { return GetType().Assembly.GetName().Version; } }
        public string LicenseRtf { get { return " "; } }
        public string CopyRight { get { return $"Copyright © ООО Пример 2014 - {DateTime.Now.Year}"; } }
        public string Name { get { return "SimplePacking Desktop"; } }


        public string ApplicationDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SimplePackingDesktop");

        public string LogFilePath => Path.Combine(ApplicationDirectory, "log.txt");
    }
}
