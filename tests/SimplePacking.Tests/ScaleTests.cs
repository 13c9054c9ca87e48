using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Melvania.Logs;
using Melvania.ScaleLib.Scale;

using ScaleServer;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>A device on the other end of a stream: answers what is written, times out like a serial port.</summary>
    sealed class DeviceStream : Stream
    {
        readonly Func<byte[], byte[]> _answer;
        readonly BlockingCollection<byte> _out = new BlockingCollection<byte>();

        public DeviceStream(Func<byte[], byte[]> answer, byte[] initial = null)
        {
            _answer = answer;
            foreach (var b in initial ?? new byte[0]) _out.Add(b);
        }

        public override int ReadTimeout { get; set; } = Timeout.Infinite;
        public override int WriteTimeout { get; set; }
        public override bool CanTimeout => true;
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!_out.TryTake(out var b, ReadTimeout))
                throw new TimeoutException();
            buffer[offset] = b;
            int n = 1;
            while (n < count && _out.TryTake(out b)) buffer[offset + n++] = b;
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            foreach (var b in _answer(buffer.Skip(offset).Take(count).ToArray()) ?? new byte[0]) _out.Add(b);
        }

        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    public class ScaleTests
    {
        internal static WeightInfo WaitWeight(IScale scale, Func<WeightInfo, bool> until = null)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < end)
            {
                var w = scale.GetWeightInfo();
                if (w != null && (until == null || until(w)))
                    return w;
                Thread.Sleep(20);
            }
            return null;
        }

        [Fact]
        public void Enumerator_ListsModelsAndFindsThemById()
        {
            var names = ScaleEnumerator.Enumerate().Select(s => s.GetFriendlyName()).ToList();

            Assert.Contains("Тензо-М", names);
            Assert.Contains("Штрих-ПРИНТ v1.3", names);
            Assert.Contains("VISHAY VT200/220", names);
            Assert.Contains("Эмулятор весов", names);
            Assert.Equal("Тензо-М", ScaleEnumerator.GetScaleById(Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString()).GetFriendlyName());
            Assert.Null(ScaleEnumerator.GetScaleById(Guid.NewGuid()));
        }

        [Fact]
        public void TensoM_DecodesSignedBcdWeightWithDecimalPoint()
        {
            byte[] request = { 0xFF, 0x01, 0xC2, 0x8A, 0xFF, 0xFF };
            // 00 12 34 packed BCD, status: minus | stable | 2 decimals
            var stream = new DeviceStream(w => w.SequenceEqual(request) ? new byte[] { 0xFF, 0x01, 0xC2, 0x34, 0x12, 0x00, 0x8A, 0xFF, 0xFF } : null);
            var scale = new Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale();
            scale.SetStream(stream);
            try
            {
                var w = WaitWeight(scale);
                Assert.Equal(-12.34m, w.Weight);
                Assert.Equal(StableState.Stable, w.StableState);
                Assert.Equal(WeightUnit.kg, w.WeightUnit);
            }
            finally { scale.SetStream(null); }
        }

        [Fact]
        public void ShtrihPrint_DecodesGramsAfterEnqNakAck()
        {
            byte[] command = { 2, 5, 58, 48, 48, 51, 48, 60 };
            var stream = new DeviceStream(w =>
                w.SequenceEqual(new byte[] { 0x05 }) ? new byte[] { 0x15 }
                : w.SequenceEqual(command) ? new byte[] { 0x06, 0x02, 0x08, 0x3A, 0x00, 0x10, 0xDC, 0x05, 0, 0, 0, 0 }
                : null);
            var scale = new Melvania.ScaleLib.ScalePlugins.ShtrihPrint.Scale();
            scale.SetStream(stream);
            try
            {
                var w = WaitWeight(scale);
                Assert.Equal(1.5m, w.Weight);
                Assert.Equal(StableState.Stable, w.StableState);
            }
            finally { scale.SetStream(null); }
        }

        [Fact]
        public void Vishay_TakesLargerOfTwoFieldsWithStatusBits()
        {
            // 'R' = 0x52: net (0x02) and stable (0x10); 'P' = 0x50: gross, stable
            var line = System.Text.Encoding.ASCII.GetBytes("R+012.50 P-001.00\r\n");
            var scale = new Melvania.ScaleLib.ScalePlugins.VISHAY_VT200_220.Scale();
            scale.SetStream(new DeviceStream(_ => null, line));
            try
            {
                var w = WaitWeight(scale);
                Assert.Equal(12.50m, w.Weight);
                Assert.Equal(WeightType.Net, w.WeightType);
                Assert.Equal(StableState.Stable, w.StableState);
            }
            finally { scale.SetStream(null); }
        }

        [Fact]
        public void ScaleControl_RaisesWeightChangedOverTcpAgainstTensoMScale()
        {
            using var server = new TensoMScaleServer { Weight = 2.345m };
            var weights = new BlockingCollection<WeightInfo>();
            using (var control = ScaleControlFactory.CreateScaleControl(Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString(), "127.0.0.1", server.Port))
            {
                control.WeightChanged += (s, e) => { if (e.WeightInfo != null) weights.Add(e.WeightInfo); };
                control.Start();

                Assert.True(weights.TryTake(out var first, 10000));
                Assert.Equal(2.345m, first.Weight);

                server.Weight = 0.5m;
                WeightInfo next = null;
                var end = DateTime.UtcNow.AddSeconds(10);
                while (DateTime.UtcNow < end && weights.TryTake(out next, 1000) && next.Weight != 0.5m) { }
                Assert.Equal(0.5m, next?.Weight);
                Assert.Equal(0.5m, control.Weight.Weight);
            }
        }

        sealed class ListLogger : ILogger
        {
            public readonly List<string> Lines = new List<string>();
            public void OutMessage(Logger.MessageType messageType, string message) { lock (Lines) Lines.Add(messageType + ":" + message); }
        }

        [Fact]
        public void Logger_FansOutFormattedMessagesToEveryTarget()
        {
            var a = new ListLogger();
            var b = new ListLogger();
            Logger.RegisterLogger(a);
            Logger.RegisterLogger(b);
            var marker = Guid.NewGuid().ToString();

            Logger.Warning("{0} {1}", marker, 42);
            Logger.Error(new InvalidOperationException("boom"), "{0}", marker);

            foreach (var l in new[] { a, b })
            {
                var mine = l.Lines.Where(x => x.Contains(marker)).ToList();
                Assert.Equal("Warning:" + marker + " 42", mine[0]);
                Assert.StartsWith("Error:" + marker + "\r\nInvalidOperationException - boom", mine[1]);
            }
        }
    }
}
