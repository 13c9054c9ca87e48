// Stand-in for the licensing server: listens on 127.0.0.1 and answers every request with 401 Unauthorized, keeping the request lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace LicenseServer
{
    public sealed class RefusingLicenseServer : IDisposable
    {
        readonly TcpListener m_listener;
        readonly List<string> m_requests = new List<string>();

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        /// <summary>Base address to give the program as its licensing server.</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        /// <summary>The requests received so far, as "METHOD /path?query".</summary>
        public IReadOnlyList<string> Requests
        {
            get { lock (m_requests) return m_requests.ToArray(); }
        }

        /// <summary>Port 0 takes a free port.</summary>
        public RefusingLicenseServer(int port = 0)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Task.Run(AcceptLoop);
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
                    var head = await ReadHeadAsync(stream);
                    if (head == null)
                        return;
                    lock (m_requests) m_requests.Add(head.Split('\r')[0].Replace(" HTTP/1.1", "").Replace(" HTTP/1.0", ""));

                    var body = Encoding.UTF8.GetBytes("{\"error\":\"Unauthorized\"}");
                    var response = "HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Basic realm=\"SpLic\"\r\nContent-Type: application/json\r\n" +
                                   "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                    var bytes = Encoding.ASCII.GetBytes(response);
                    await stream.WriteAsync(bytes, 0, bytes.Length);
                    await stream.WriteAsync(body, 0, body.Length);
                }
                catch (IOException) { }
            }
        }

        /// <summary>Reads up to the blank line that ends the request head; the body is not needed to refuse.</summary>
        static async Task<string> ReadHeadAsync(Stream stream)
        {
            var head = new StringBuilder();
            var buffer = new byte[1];
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                if (await stream.ReadAsync(buffer, 0, 1) == 0)
                    return null;
                head.Append((char)buffer[0]);
            }
            return head.ToString();
        }

        public void Dispose() => m_listener.Stop();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var server = new RefusingLicenseServer(port))
            {
                Console.WriteLine("Licensing server stand-in (always 401) at " + server.BaseUrl + "; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
