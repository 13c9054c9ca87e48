/*
 * View contract for entering a device name and code: change events report edits, AddDevice
 * requests submission, and SetAddButtonEnabled gates the add button.
 */
using System;

namespace SimplePacking.View.Editor.LicenseManagement
{
    public interface IAddDeviceView: IView, IDisposable
    {
        event EventHandler<EventArgs> DeviceNameChanged;
        event EventHandler<EventArgs> DeviceCodeChanged;
        event EventHandler<EventArgs> AddDevice;

        string DeviceCode { get; }
        string DeviceName { get; }

        void SetAddButtonEnabled(bool enable);
    }
}
