// Stand-in for the USB scanner / PLU keyboard: each file in %TEMP%/BsUsbScanner is a device (ID = file name without .txt); new lines in it are the codes read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Bs.Scanners;

namespace Bs.UsbScanner
{
    public delegate void ReadBarcodeEventHandler(string barcode);

    public class USBDevice
    {
        public USBDevice(string id)
        {
            ID = id;
        }

        public string ID { get; }
    }

    public class USBScanner : IDisposable
    {
        const string Folder = "BsUsbScanner";
        readonly LineSource m_source;
        readonly SynchronizationContext m_context = SynchronizationContext.Current;

        public USBScanner(USBDevice device)
        {
            m_source = new LineSource(device.ID, Folder, OnLine);
        }

        public static IEnumerable<USBDevice> GetUSBDevices()
        {
            var folder = Path.Combine(Path.GetTempPath(), Folder);
            if (!Directory.Exists(folder)) return Enumerable.Empty<USBDevice>();
            return Directory.GetFiles(folder, "*.txt").Select(f => new USBDevice(Path.GetFileNameWithoutExtension(f))).ToList();
        }

        /// <summary>Raised for every code read (on the creating thread's context when it has one).</summary>
        public event ReadBarcodeEventHandler OnReadBarcode;

        void OnLine(string barcode)
        {
            if (m_context != null) m_context.Post(_ => OnReadBarcode?.Invoke(barcode), null);
            else OnReadBarcode?.Invoke(barcode);
        }

        public void Dispose()
        {
            m_source.Dispose();
        }
    }
}
