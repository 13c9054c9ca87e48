using System;

namespace SimplePacking.View.Editor.LicenseManagement
{
    /// <summary>
    /// Класс описывает аргумент события "Переименовать устройство"
    /// </summary>
    public class RenameDeviceEventArgs: EventArgs
    {
        /// <summary>
        /// Новое имя устройства.
        /// </summary>
        public string NewDeviceName { get; }

        /// <summary>
        /// Код устройства
        /// </summary>
        public string DeviceCode { get; }
        /// <summary>
        /// Arguments are new name first, then device code, the reverse of SetDeviceName on the
        /// view; swapping them compiles silently.
        /// </summary>
        public RenameDeviceEventArgs(string newDeviceName, string deviceCode) 
        { 
            NewDeviceName = newDeviceName;
            DeviceCode = deviceCode;
        }
    }
}
