/*
 * Stores configuration blobs as files in a configs folder under the user's roaming
 * application-data directory, creating that folder on first save.
 */
using System;
using System.IO;

namespace SimplePacking.Services
{
	class ConfigFileProvider : IConfigFileProvider
	{
		static readonly string ConfigDirectory = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
			"SimplePacking") + "\\configs\\";
		

		public void SaveConfig(string fileName, byte[] data)
		{
			if(!Directory.Exists(ConfigDirectory))
				Directory.CreateDirectory(ConfigDirectory);

			File.WriteAllBytes(Path.Combine(ConfigDirectory, fileName), data);
		}

		public byte[] LoadConfig(string fileName)
		{
			var path = Path.Combine(ConfigDirectory, fileName);
			// A missing file yields null instead of an exception, so callers must treat null as no
			// saved config.
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		public void DeleteConfig(string fileName)
		{
			var path = Path.Combine(ConfigDirectory, fileName);
			if (File.Exists(path))
				File.Delete(path);
		}
	}
}
