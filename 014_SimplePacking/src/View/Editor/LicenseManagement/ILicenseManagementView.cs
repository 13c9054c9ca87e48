/*
 * View contract for a license device list: callers push devices, expiry date and device limit into
 * it, while AddDevice and RenameDevice events carry user requests back.
 */
using System;
using System.Collections.Generic;
using SimplePacking.Model.Services.License;

namespace SimplePacking.View.Editor.LicenseManagement
{
    public interface ILicenseManagementView: IView, IDisposable
    {
        event EventHandler<EventArgs> AddDevice;
        event EventHandler<RenameDeviceEventArgs> RenameDevice;

        void SetAddingDeviceAllowed(bool enabled);
        void SetDevices(IReadOnlyCollection<Device> devices);
        void SetExpiresAt(DateTime expiresAt, bool highlight);
        void SetDevicesLimit(int limit, bool highlight);
        /// <summary>
        /// Updates the name shown for one listed device, identified by its code.
        /// </summary>
        void SetDeviceName(string deviceCode, string newDeviceName);
    }
}
