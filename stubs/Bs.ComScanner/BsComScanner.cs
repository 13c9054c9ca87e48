// Stand-in for the COM-port barcode scanner: the port name selects a local TCP port ("tcp:PORT") or a file (e.g. COM3 -> %TEMP%/BsComScanner/COM3.txt) whose new lines are the scans.
using System;
using System.Threading;
using Bs.Scanners;

namespace Bs.ComScanner
{
    public delegate void ReadBarcodeEventHandler(string barcode);

    public class BsComScanner : IDisposable
    {
        readonly LineSource m_source;
        readonly SynchronizationContext m_context = SynchronizationContext.Current;

        public BsComScanner(string portName)
        {
            m_source = new LineSource(portName, "BsComScanner", OnLine);
        }

        /// <summary>Raised for every barcode read (on the creating thread's context when it has one).</summary>
        public event ReadBarcodeEventHandler OnReadBarcode;

        /// <summary>The source read: "tcp:PORT" with the port listened on, or the path of the file.</summary>
        public string PortName => m_source.Name;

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
