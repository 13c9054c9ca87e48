// Stand-in for a network label printer: accepts raw TCP connections on 127.0.0.1 and keeps the bytes of each connection as one job.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace PrinterServer
{
    public sealed class RawPrinterServer : IDisposable
    {
        readonly TcpListener m_listener;
        readonly List<byte[]> m_jobs = new List<byte[]>();
        readonly SemaphoreSlim m_jobReceived = new SemaphoreSlim(0);
        int m_jobsTaken;

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        /// <summary>The jobs received so far, in order: the bytes of one connection each.</summary>
        public IReadOnlyList<byte[]> Jobs
        {
            get { lock (m_jobs) return m_jobs.ToArray(); }
        }

        /// <summary>Port 0 takes a free port.</summary>
        public RawPrinterServer(int port = 0)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        /// <summary>Waits for the next job not yet taken by an earlier call; null when none arrives in time.</summary>
        public async Task<byte[]> WaitForJobAsync(TimeSpan timeout)
        {
            if (!await m_jobReceived.WaitAsync(timeout))
                return null;
            lock (m_jobs) return m_jobs[m_jobsTaken++];
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Receive(client));
            }
        }

        async Task Receive(TcpClient client)
        {
            using (client)
            using (var job = new MemoryStream())
            {
                try { await client.GetStream().CopyToAsync(job); }
                catch (IOException) { }
                lock (m_jobs) m_jobs.Add(job.ToArray());
                m_jobReceived.Release();
            }
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        /// <summary>Usage: PrinterServer [port]; prints the size and start of each job, Enter quits.</summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9100;
            using var server = new RawPrinterServer(port);
            Console.WriteLine($"Label printer stand-in on 127.0.0.1:{server.Port}. Enter quits.");
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    var job = await server.WaitForJobAsync(Timeout.InfiniteTimeSpan);
                    var text = System.Text.Encoding.ASCII.GetString(job, 0, Math.Min(job.Length, 60));
                    Console.WriteLine($"job of {job.Length} bytes: {text.Replace("\r", "").Replace("\n", " ")}...");
                }
            });
            Console.ReadLine();
        }
    }
}
