// Stand-in for the scanner device libraries: scans come as text lines from a local TCP port ("tcp:PORT") or from a file that lines are appended to.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Bs.Scanners
{
    internal sealed class LineSource : IDisposable
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591); // keeps every byte, e.g. FNC1 as char 232
        readonly Action<string> m_onLine;
        readonly TcpListener m_listener;
        readonly Thread m_thread;
        volatile bool m_stopped;

        /// <summary>"tcp:PORT" (0: any free port) or a file: a path, or a bare name in %TEMP%/<folder>/NAME.txt.</summary>
        public LineSource(string source, string folder, Action<string> onLine)
        {
            m_onLine = onLine;
            if (source != null && source.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase))
            {
                m_listener = new TcpListener(IPAddress.Loopback, int.Parse(source.Substring(4)));
                m_listener.Start();
                Name = "tcp:" + ((IPEndPoint)m_listener.LocalEndpoint).Port;
                m_thread = new Thread(AcceptLoop) { IsBackground = true };
            }
            else
            {
                Name = FilePath(source, folder);
                Directory.CreateDirectory(Path.GetDirectoryName(Name));
                long offset = File.Exists(Name) ? new FileInfo(Name).Length : 0; // earlier scans are not replayed
                m_thread = new Thread(() => FileLoop(Name, offset)) { IsBackground = true };
            }
            m_thread.Start();
        }

        /// <summary>"tcp:PORT" with the port listened on, or the full path of the file read.</summary>
        public string Name { get; }

        public static string FilePath(string name, string folder)
        {
            name = string.IsNullOrEmpty(name) ? "COM0" : name;
            return name.IndexOfAny(new[] { '/', '\\' }) >= 0 ? name : Path.Combine(Path.GetTempPath(), folder, name + ".txt");
        }

        void AcceptLoop()
        {
            while (!m_stopped)
            {
                TcpClient client;
                try { client = m_listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() =>
                {
                    using (client)
                    using (var reader = new StreamReader(client.GetStream(), Latin1))
                    {
                        try { ReadLines(reader, () => m_stopped); }
                        catch (IOException) { }
                    }
                }) { IsBackground = true }.Start();
            }
        }

        void FileLoop(string path, long offset)
        {
            var pending = new StringBuilder();
            while (!m_stopped)
            {
                try
                {
                    if (File.Exists(path))
                        using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        {
                            if (stream.Length < offset) offset = 0; // the file was cleared
                            stream.Seek(offset, SeekOrigin.Begin);
                            var bytes = new byte[stream.Length - offset];
                            int read = stream.Read(bytes, 0, bytes.Length);
                            offset += read;
                            pending.Append(Latin1.GetString(bytes, 0, read));
                        }
                    string text = pending.ToString();
                    int end = text.LastIndexOfAny(new[] { '\r', '\n' });
                    if (end >= 0)
                    {
                        pending.Remove(0, end + 1);
                        ReadLines(new StringReader(text.Substring(0, end + 1)), () => m_stopped);
                    }
                }
                catch (IOException) { }
                Thread.Sleep(50);
            }
        }

        void ReadLines(TextReader reader, Func<bool> stopped)
        {
            string line;
            while (!stopped() && (line = reader.ReadLine()) != null)
                if (line.Length > 0) m_onLine(line);
        }

        public void Dispose()
        {
            m_stopped = true;
            m_listener?.Stop();
        }
    }
}
