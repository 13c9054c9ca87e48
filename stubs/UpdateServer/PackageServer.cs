// Stand-in for the update package server: lists the packages of a folder (FOLDER/NAME/VERSION/files) the way the packages API answers and serves their files.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UpdateServer
{
    public sealed class PackageServer : IDisposable
    {
        const string ApiPath = "/api/v4/projects/9/packages";
        readonly TcpListener m_listener;
        readonly string m_folder;

        /// <summary>Port 0 takes a free port.</summary>
        public PackageServer(string folder, int port = 0)
        {
            m_folder = folder;
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        /// <summary>The packages address to give the program (environment variable Servers__Updates).</summary>
        public string PackagesUrl => "http://127.0.0.1:" + Port + ApiPath;

        /// <summary>Pause after each 16 KB of a file sent, to watch a download go (0: none).</summary>
        public int ChunkDelayMilliseconds { get; set; }

        /// <summary>Packages newest first: NAME/VERSION folders by version, descending; Id is the place in the name/version order.</summary>
        (int Id, string Name, string Version, string Path)[] Packages()
        {
            var all = Directory.GetDirectories(m_folder)
                .SelectMany(n => Directory.GetDirectories(n).Select(v => (Name: System.IO.Path.GetFileName(n), Version: System.IO.Path.GetFileName(v), Path: v)))
                .OrderBy(p => p.Name, StringComparer.Ordinal).ThenBy(p => p.Version, StringComparer.Ordinal)
                .Select((p, i) => (Id: i + 1, p.Name, p.Version, p.Path))
                .ToArray();
            return all.OrderByDescending(p => Version.TryParse(p.Version, out var v) ? v : new Version()).ToArray();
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
                    if (head == null) return;
                    var target = head.Split(' ')[1];
                    // The query string is dropped, so paging and sorting parameters have no effect
                    // and every list comes whole in one response. The packages API pages its
                    // lists, 20 entries by default, and gives the page count in headers.
                    var path = Uri.UnescapeDataString(target.Split('?')[0]);
                    var rest = path.StartsWith(ApiPath) ? path.Substring(ApiPath.Length).Trim('/').Split('/') : new[] { "?" };
                    var packages = Packages();

                    if (rest.Length == 1 && rest[0] == "")
                    {
                        // Each package entry carries only these four fields, fewer than the
                        // packages API returns, which adds others such as created_at and _links.
                        await SendAsync(stream, "200 OK", Json(packages.Select(p => new { id = p.Id, name = p.Name, version = p.Version, package_type = "generic" })));
                    }
                    else if (rest.Length == 2 && rest[1] == "package_files" && packages.Any(p => p.Id.ToString() == rest[0]))
                    {
                        var package = packages.First(p => p.Id.ToString() == rest[0]);
                        // Each file entry has only file_name. The packages API also gives each
                        // file fields such as id, size and checksums.
                        await SendAsync(stream, "200 OK", Json(Directory.GetFiles(package.Path).OrderBy(f => f, StringComparer.Ordinal).Select(f => new { file_name = System.IO.Path.GetFileName(f) })));
                    }
                    else if (rest.Length == 4 && rest[0] == "generic" && File.Exists(System.IO.Path.Combine(m_folder, rest[1], rest[2], rest[3])))
                    {
                        await SendFileAsync(stream, System.IO.Path.Combine(m_folder, rest[1], rest[2], rest[3]));
                    }
                    else
                    {
                        await SendAsync(stream, "404 Not Found", Json(new { message = "404 Not found" }));
                    }
                }
                catch (IOException) { }
            }
        }

        static byte[] Json(object value) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));

        static async Task SendAsync(Stream stream, string status, byte[] body)
        {
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head, 0, head.Length);
            await stream.WriteAsync(body, 0, body.Length);
        }

        async Task SendFileAsync(Stream stream, string file)
        {
            using (var source = File.OpenRead(file))
            {
                var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + source.Length + "\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head, 0, head.Length);
                var buffer = new byte[16 * 1024];
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await stream.WriteAsync(buffer, 0, read);
                    if (ChunkDelayMilliseconds > 0) await Task.Delay(ChunkDelayMilliseconds);
                }
            }
        }

        /// <summary>Reads up to the blank line that ends the request head.</summary>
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
            var folder = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
            int port = args.Length > 1 ? int.Parse(args[1]) : 0;
            using (var server = new PackageServer(folder, port))
            {
                Console.WriteLine("Update package server stand-in for " + folder + " at " + server.PackagesUrl + "; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
