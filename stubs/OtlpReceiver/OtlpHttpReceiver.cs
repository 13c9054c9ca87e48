// Stand-in for the OTLP/HTTP metrics server: listens on 127.0.0.1, answers each export with 200 and keeps its path, headers and body.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace OtlpReceiver
{
    public sealed class OtlpExport
    {
        public string Method { get; internal set; }
        public string Path { get; internal set; }
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The protobuf-encoded ExportMetricsServiceRequest as sent.</summary>
        public byte[] Body { get; internal set; }
    }

    public sealed class OtlpHttpReceiver : IDisposable
    {
        readonly TcpListener m_listener;
        readonly List<OtlpExport> m_exports = new List<OtlpExport>();
        readonly SemaphoreSlim m_exportReceived = new SemaphoreSlim(0);
        int m_exportsTaken;

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        /// <summary>Base address to give the program as its metrics server.</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public IReadOnlyList<OtlpExport> Exports
        {
            get { lock (m_exports) return m_exports.ToArray(); }
        }

        /// <summary>Port 0 takes a free port.</summary>
        public OtlpHttpReceiver(int port = 0)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        /// <summary>Waits for the next export not yet taken by an earlier call; null when none arrives in time.</summary>
        public async Task<OtlpExport> WaitForExportAsync(TimeSpan timeout)
        {
            if (!await m_exportReceived.WaitAsync(timeout))
                return null;
            lock (m_exports) return m_exports[m_exportsTaken++];
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        async Task Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    // One connection may carry several requests (keep-alive).
                    while (true)
                    {
                        var export = await ReadRequestAsync(stream);
                        if (export == null)
                            return;
                        lock (m_exports) m_exports.Add(export);
                        m_exportReceived.Release();

                        // Every request gets this 200 with an empty body, whatever its method,
                        // path or Content-Type. An OTLP/HTTP server accepts only POST to its
                        // signal path, such as /v1/metrics, and answers a JSON-encoded request
                        // with application/json, so a wrong path or encoding still passes here.
                        var response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/x-protobuf\r\nContent-Length: 0\r\n\r\n");
                        await stream.WriteAsync(response, 0, response.Length);
                    }
                }
                catch (IOException) { }
            }
        }

        static async Task<OtlpExport> ReadRequestAsync(Stream stream)
        {
            var requestLine = await ReadLineAsync(stream);
            if (string.IsNullOrEmpty(requestLine))
                return null;
            var parts = requestLine.Split(' ');
            var export = new OtlpExport { Method = parts[0], Path = parts.Length > 1 ? parts[1] : "" };

            string line;
            while (!string.IsNullOrEmpty(line = await ReadLineAsync(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    export.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }

            if (export.Headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            {
                var cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                await stream.WriteAsync(cont, 0, cont.Length);
            }

            using (var body = new MemoryStream())
            {
                if (export.Headers.TryGetValue("Transfer-Encoding", out var te) && te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    int size;
                    while ((size = int.Parse((await ReadLineAsync(stream)).Split(';')[0], NumberStyles.HexNumber)) > 0)
                    {
                        await CopyExactlyAsync(stream, body, size);
                        await ReadLineAsync(stream);
                    }
                    while (!string.IsNullOrEmpty(await ReadLineAsync(stream))) { }
                }
                else if (export.Headers.TryGetValue("Content-Length", out var length))
                {
                    await CopyExactlyAsync(stream, body, int.Parse(length));
                }
                // The body is kept exactly as it arrived, still compressed when Content-Encoding
                // is gzip. An OTLP/HTTP server decompresses it before decoding.
                export.Body = body.ToArray();
            }
            return export;
        }

        static async Task CopyExactlyAsync(Stream from, Stream to, int count)
        {
            var buffer = new byte[8192];
            while (count > 0)
            {
                int read = await from.ReadAsync(buffer, 0, Math.Min(buffer.Length, count));
                if (read == 0)
                    throw new IOException("Connection closed inside the body");
                to.Write(buffer, 0, read);
                count -= read;
            }
        }

        /// <summary>A CRLF-terminated line without its end; null when the connection closes first.</summary>
        static async Task<string> ReadLineAsync(Stream stream)
        {
            var line = new StringBuilder();
            var buffer = new byte[1];
            while (true)
            {
                if (await stream.ReadAsync(buffer, 0, 1) == 0)
                    return line.Length > 0 ? line.ToString() : null;
                if (buffer[0] == '\n')
                    return line.ToString().TrimEnd('\r');
                line.Append((char)buffer[0]);
            }
        }

        public void Dispose() => m_listener.Stop();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var receiver = new OtlpHttpReceiver(port))
            {
                Console.WriteLine("OTLP/HTTP receiver stand-in at " + receiver.BaseUrl + "; Enter stops it.");
                Console.ReadLine();
                foreach (var export in receiver.Exports)
                    Console.WriteLine(export.Method + " " + export.Path + ": " + export.Body.Length + " bytes");
            }
        }
    }
}
