using System;

namespace SimplePacking.View.Editor.Settings
{
    public interface IAboutView: IView, IDisposable
    {
        string AppName { get; set; }
        string Version { get; set; }
        string CopyRight { get; set; }
        /// <summary>
        /// Holds licence text as RTF markup, not plain text.
        /// </summary>
        string LicenseRtf { get; set; }
    }
}
