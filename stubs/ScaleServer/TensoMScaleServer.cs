// Stand-in for a Tenso-M scale on the network: answers the weight request FF 01 C2 8A FF FF with the weight set here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleServer
{
    public sealed class TensoMScaleServer : IDisposable
    {
        static readonly byte[] s_request = { 0xFF, 0x01, 0xC2, 0x8A, 0xFF, 0xFF };

        readonly TcpListener m_listener;
        readonly List<TcpClient> m_clients = new List<TcpClient>();

        /// <summary>Weight shown on the scale, kg.</summary>
        public decimal Weight { get; set; }

        public bool Stable { get; set; } = true;

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        /// <summary>Number of weight requests answered.</summary>
        public int Requests;

        /// <summary>Port 0 takes a free port.</summary>
        public TensoMScaleServer(int port = 0)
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
                lock (m_clients) m_clients.Add(client);
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                var window = new Queue<byte>();
                int b;
                while ((b = stream.ReadByte()) != -1)
                {
                    window.Enqueue((byte)b);
                    if (window.Count > s_request.Length)
                        window.Dequeue();
                    if (!window.SequenceEqual(s_request))
                        continue;
                    window.Clear();
                    var reply = Encode(Weight, Stable);
                    stream.Write(reply, 0, reply.Length);
                    Interlocked.Increment(ref Requests);
                }
            }
            catch (Exception) { }
            finally { client.Dispose(); }
        }

        /// <summary>
        /// Reply FF 01 C2, three packed BCD bytes (least significant first), status (0x80 minus, 0x08 stable,
        /// low 3 bits decimal places), FF FF.
        /// </summary>
        public static byte[] Encode(decimal weight, bool stable)
        {
            var abs = Math.Abs(weight);
            int points = Math.Min((decimal.GetBits(abs)[3] >> 16) & 0xFF, 7);
            while (points > 0 && abs * Pow10(points) > 999999m)
                points--;
            var digits = ((long)Math.Round(abs * Pow10(points))).ToString("D6");
            byte Bcd(int i) => Convert.ToByte(digits.Substring(i, 2), 16);
            byte status = (byte)(points | (stable ? 0x08 : 0) | (weight < 0 ? 0x80 : 0));
            return new byte[] { 0xFF, 0x01, 0xC2, Bcd(4), Bcd(2), Bcd(0), status, 0xFF, 0xFF };
        }

        static decimal Pow10(int n)
        {
            decimal r = 1m;
            for (int i = 0; i < n; i++) r *= 10m;
            return r;
        }

        public void Dispose()
        {
            m_listener.Stop();
            lock (m_clients) m_clients.ForEach(c => c.Dispose());
        }

        /// <summary>Usage: ScaleServer [port] [weight]; then type a new weight and Enter, empty line quits.</summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using var server = new TensoMScaleServer(port)
            {
                Weight = args.Length > 1 ? decimal.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 0m
            };
            Console.WriteLine($"Tenso-M scale stand-in on 127.0.0.1:{server.Port}, weight {server.Weight} kg. Type a weight and Enter to change it, empty line to quit.");
            string line;
            while (!string.IsNullOrEmpty(line = Console.ReadLine()))
            {
                server.Weight = decimal.Parse(line, System.Globalization.CultureInfo.InvariantCulture);
                Console.WriteLine($"weight {server.Weight} kg");
            }
        }
    }
}
