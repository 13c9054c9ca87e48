/*
 * Read-only application facts; ConfigFileProvider reads ConfigDirectory, and the metrics exporter
 * reads Version and Name.
 */
using System;

namespace SimplePacking.Model.Common.Services.ApplicationData;

public interface IApplicationData
{
    string ApplicationDirectory { get; }

    string ConfigDirectory { get; }

    string LogFilePath { get; }

    Version Version { get; }

    string LicenseRtf { get; }

    string CopyRight { get; }

    string Name { get; }
}
