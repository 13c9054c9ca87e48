/*
 * Exercises the scale layer at two levels. ScaleTests drives single scale plugins through
 * DeviceStream, an in-memory device that queues a reply for each write and times out reads. It
 * also drives ScaleControl over loopback TCP against TensoMScaleServer. ScaleWorkplaceTests builds
 * the operator program's service provider with settings in a fresh temp folder and fake views. Its
 * UiThreadContext queue runs only while a view's Show pumps it, which lets presenters that await
 * on their UI thread finish. Both classes share the "Scales" collection, so xunit runs their tests
 * one at a time.
 */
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
        /// <summary>
        /// Maps each complete write to the bytes the device sends back; a null result means the
        /// device stays silent.
        /// </summary>
        readonly Func<byte[], byte[]> _answer;
        /// <summary>
        /// Bytes waiting to be read: filled by the constructor and by Write, drained by Read, and
        /// blocking so Read can wait for a reply to arrive.
        /// </summary>
        readonly BlockingCollection<byte> _out = new BlockingCollection<byte>();

        /// <summary>
        /// initial preloads bytes as if the device had already sent them, which suits a device that
        /// sends weights without being asked.
        /// </summary>
        public DeviceStream(Func<byte[], byte[]> answer, byte[] initial = null)
        {
            _answer = answer;
            foreach (var b in initial ?? new byte[0]) _out.Add(b);
        }

        /// <summary>
        /// Infinite by default, so Read blocks until a byte arrives unless the scale sets a
        /// timeout.
        /// </summary>
        public override int ReadTimeout { get; set; } = Timeout.Infinite;
        public override int WriteTimeout { get; set; }
        public override bool CanTimeout => true;
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// Waits up to ReadTimeout only for the first byte, then takes whatever is already queued
        /// without waiting, up to count. A nine-byte reply queued at once therefore comes back in
        /// one call, while an empty queue throws TimeoutException as a serial port would, sending
        /// the scale down its timeout path.
        /// </summary>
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
            // The written slice is copied, so the answer function sees exactly this call's bytes;
            // a request split over several Write calls is matched piece by piece, not as a whole.
            foreach (var b in _answer(buffer.Skip(offset).Take(count).ToArray()) ?? new byte[0]) _out.Add(b);
        }

        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    // One collection: the scale threads of one class log while the other registers a logger (Logger is not synchronized).
    [Collection("Scales")]
    public class ScaleTests
    {
        /// <summary>
        /// Polls every 20 ms for up to 10 s and returns the first non-null weight that until
        /// accepts, or any weight when until is null. On timeout it returns null, so the caller's
        /// next w.Weight throws and the test fails.
        /// </summary>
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
            // The four asserted names must be among the plugins found; other plugins may be listed
            // too.
            var names = ScaleEnumerator.Enumerate().Select(s => s.GetFriendlyName()).ToList();

            Assert.Contains("Тензо-М", names);
            Assert.Contains("Штрих-ПРИНТ v1.3", names);
            Assert.Contains("VISHAY VT200/220", names);
            Assert.Contains("Эмулятор весов", names);
            // Looks up by the string form of the Guid; the next line passes a fresh Guid, which
            // matches no plugin and must give null.
            Assert.Equal("Тензо-М", ScaleEnumerator.GetScaleById(Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString()).GetFriendlyName());
            Assert.Null(ScaleEnumerator.GetScaleById(Guid.NewGuid()));
        }

        [Fact]
        public void TensoM_DecodesSignedBcdWeightWithDecimalPoint()
        {
            // The exact bytes the scale must write; any other write gets no answer, so the scale's
            // read times out.
            byte[] request = { 0xFF, 0x01, 0xC2, 0x8A, 0xFF, 0xFF };
            // 00 12 34 packed BCD, status: minus | stable | 2 decimals
            var stream = new DeviceStream(w => w.SequenceEqual(request) ? new byte[] { 0xFF, 0x01, 0xC2, 0x34, 0x12, 0x00, 0x8A, 0xFF, 0xFF } : null);
            var scale = new Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale();
            scale.SetStream(stream);
            try
            {
                var w = WaitWeight(scale);
                // Worked through the comment above: BCD 001234 with two decimals is 12.34, and the
                // minus flag makes it -12.34.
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
            // Only the single-byte write and the full command get replies; anything else the scale
            // writes gets nothing and its read times out.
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
            // The device never answers writes; the line is queued up front, so the plugin must
            // read it without getting a reply to anything it sends.
            scale.SetStream(new DeviceStream(_ => null, line));
            try
            {
                var w = WaitWeight(scale);
                // Of the two fields, +12.50 is larger than -1.00, so the net field supplies
                // weight, type and stability.
                Assert.Equal(12.50m, w.Weight);
                Assert.Equal(WeightType.Net, w.WeightType);
                Assert.Equal(StableState.Stable, w.StableState);
            }
            finally { scale.SetStream(null); }
        }

        [Fact]
        public void ScaleControl_DisposedBeforeItStartsReleasesItsConnection()
        {
            // Nothing is expected to listen on port 1 of loopback, so no connection is ever made;
            // the test passes if Dispose returns without throwing when Start was never called.
            var control = ScaleControlFactory.CreateScaleControl(Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString(), "127.0.0.1", 1);

            control.Dispose();
        }

        [Fact]
        public void ScaleControl_RaisesWeightChangedOverTcpAgainstTensoMScale()
        {
            // The in-process server answers as a scale over TCP, and its Weight can be changed
            // while the control polls it.
            using var server = new TensoMScaleServer { Weight = 2.345m };
            var weights = new BlockingCollection<WeightInfo>();
            using (var control = ScaleControlFactory.CreateScaleControl(Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString(), "127.0.0.1", server.Port))
            {
                // The handler runs off the test thread, so weights go into a blocking collection
                // the test can wait on; null weights are dropped.
                control.WeightChanged += (s, e) => { if (e.WeightInfo != null) weights.Add(e.WeightInfo); };
                control.Start();

                Assert.True(weights.TryTake(out var first, 10000));
                Assert.Equal(2.345m, first.Weight);

                server.Weight = 0.5m;
                WeightInfo next = null;
                var end = DateTime.UtcNow.AddSeconds(10);
                // Drains reports until one shows 0.5, waiting at most 1 s per report and 10 s in
                // all, because reports of 2.345 may still be queued. If a wait times out, TryTake
                // leaves next null and the assertion below fails.
                while (DateTime.UtcNow < end && weights.TryTake(out next, 1000) && next.Weight != 0.5m) { }
                Assert.Equal(0.5m, next?.Weight);
                // Besides the event, the control's Weight property must hold the latest value.
                Assert.Equal(0.5m, control.Weight.Weight);
            }
        }

        /// <summary>
        /// Records each message as type, colon, text; the lock covers messages arriving from
        /// several threads at once.
        /// </summary>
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
            // Registration is static and nothing here removes it, so targets from earlier runs in
            // the same process keep receiving messages too.
            Logger.RegisterLogger(a);
            Logger.RegisterLogger(b);
            // A fresh marker picks this test's lines out of anything else logged to the same
            // targets meanwhile.
            var marker = Guid.NewGuid().ToString();

            Logger.Warning("{0} {1}", marker, 42);
            Logger.Error(new InvalidOperationException("boom"), "{0}", marker);

            foreach (var l in new[] { a, b })
            {
                var mine = l.Lines.Where(x => x.Contains(marker)).ToList();
                // Format arguments are applied before fan-out: "{0} {1}" with the marker and 42
                // reaches each target as the marker, a space and 42.
                Assert.Equal("Warning:" + marker + " 42", mine[0]);
                // The error line holds the message, a CRLF, then the exception's type name and
                // message; only the start is compared, so anything the logger appends after it is
                // allowed.
                Assert.StartsWith("Error:" + marker + "\r\nInvalidOperationException - boom", mine[1]);
            }
        }
    }
}

namespace SimplePacking.Tests
{
    using System.IO.Ports;
    using FluentResults;
    using Microsoft.Extensions.DependencyInjection;
    using SimplePacking.Model.Common;
    using SimplePacking.Model.Common.Services.ApplicationData;
    using SimplePacking.Model.Common.Services.Settings;
    using SimplePacking.Model.OperatorWorkplace.Services;
    using SimplePacking.Model.OperatorWorkplace.Services.Scales;
    using SimplePacking.Model.OperatorWorkplace.Services.Signing;
    using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
    using SimplePacking.Presenter.OperatorWorkplace;
    using SimplePacking.Presenter.OperatorWorkplace.Settings;
    using SimplePacking.View.Base;
    using SimplePacking.View.Base.ErrorHandling;
    using SimplePacking.View.OperatorWorkplace.Settings;

    /// <summary>The operator program's scale services, joined as Program.Main joins them, settings in a temp folder.</summary>
    [Collection("Scales")]
    public sealed class ScaleWorkplaceTests : IDisposable
    {
        /// <summary>
        /// Every path points at a temp folder unique to each test instance; xunit creates a new
        /// instance per test, so stored settings never carry over.
        /// </summary>
        sealed class AppData : IApplicationData
        {
            public string ApplicationDirectory => ConfigDirectory;
            public string ConfigDirectory { get; } = Path.Combine(Path.GetTempPath(), "sp-scales-" + Guid.NewGuid().ToString("N"));
            public string LogFilePath => Path.Combine(ConfigDirectory, "log.txt");
            public Version Version => new Version(1, 0);
            public string LicenseRtf => string.Empty;
            public string CopyRight => string.Empty;
            public string Name => "SimplePacking";
        }

        /// <summary>
        /// Stands in for the auto-detect dialog: records messages, errors and the scales being
        /// checked, and can press Cancel.
        /// </summary>
        sealed class AutoDetectView : IScalesAutoDetectView
        {
            readonly ManualResetEventSlim _closed = new ManualResetEventSlim();
            public event EventHandler OnCancelClicked;
            /// <summary>
            /// When set, Show raises OnCancelClicked once, as soon as the presenter reports the
            /// first scale being checked.
            /// </summary>
            public bool CancelOnFirstCheck;
            public readonly List<MessageInfo> Messages = new List<MessageInfo>();
            public readonly List<ErrorInfo> Errors = new List<ErrorInfo>();
            /// <summary>
            /// Concurrent so the presenter can report progress from another thread while Show polls
            /// the queue.
            /// </summary>
            public readonly ConcurrentQueue<string> Checked = new ConcurrentQueue<string>();

            /// <summary>Modal like the dialog: runs the UI thread's queue until closed; the operator may cancel once a scale is checked.</summary>
            public void Show()
            {
                // Pumps in steps of up to 5 ms until Close is called or 90 s pass; the assert
                // after the loop fails the test if the presenter never closed the dialog.
                var end = DateTime.UtcNow.AddSeconds(90);
                while (!_closed.IsSet && DateTime.UtcNow < end)
                {
                    ((UiThreadContext)SynchronizationContext.Current).RunPending(5);
                    if (CancelOnFirstCheck && !Checked.IsEmpty)
                    {
                        // Cleared before raising, so the cancel is sent only once while the loop
                        // keeps running.
                        CancelOnFirstCheck = false;
                        OnCancelClicked?.Invoke(this, EventArgs.Empty);
                    }
                }
                Assert.True(_closed.IsSet);
            }

            public void Close() => _closed.Set();
            /// <summary>
            /// Await is unsupported, so a presenter that uses it fails the test with
            /// NotSupportedException.
            /// </summary>
            public IAwait Await() => throw new NotSupportedException();
            public void ShowError(ErrorInfo errorInfo) => Errors.Add(errorInfo);
            public void ShowMessage(MessageInfo messageInfo) => Messages.Add(messageInfo);
            public void SetCheckingScales(string checkingScales) => Checked.Enqueue(checkingScales);
            public void SetCheckingSerialPort(string checkingSerialPort) { }
            public void SetCheckingOverEth(bool checkinOverTcp) { }
            public void SetProgress(int progress) { }
            public void Dispose() { }
        }

        /// <summary>The program's UI thread reduced to its queue: what is posted to it runs while a dialog is shown.</summary>
        sealed class UiThreadContext : SynchronizationContext
        {
            /// <summary>
            /// Posted callbacks wait here until RunPending takes them; Send is not overridden, so a
            /// sent callback runs at once on the calling thread.
            /// </summary>
            readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));
            /// <summary>
            /// Runs at most one callback per call, waiting up to waitMs for one to arrive.
            /// </summary>
            public void RunPending(int waitMs) { if (_queue.TryTake(out var action, waitMs)) action(); }
        }

        /// <summary>Runs a presenter on its own UI thread, as the operator program does.</summary>
        static void RunOnUiThread(Func<Task> run)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
            // The thread blocks in GetResult, so continuations posted to its context run only
            // while a view's Show pumps the queue; a presenter that awaited before showing its
            // view would wait forever.
            var thread = new Thread(() =>
            {
                try
                {
                    // Installed before run is called, so every await inside it captures this
                    // context.
                    SynchronizationContext.SetSynchronizationContext(new UiThreadContext());
                    run().GetAwaiter().GetResult();
                }
                catch (Exception e) { error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e); }
            });
            thread.Start();
            thread.Join();
            // The exception was captured with its stack on the worker thread and is rethrown here
            // after Join, so a presenter's failure fails the test instead of being lost.
            error?.Throw();
        }

        /// <summary>
        /// Stands in for the settings page: the properties hold what the presenter fills in and
        /// what User changes.
        /// </summary>
        sealed class SettingsView : IScalesSettingsView
        {
            public event EventHandler<EventArgs> ApplySettings;
            /// <summary>
            /// Must be set before Show, which calls it without a null check.
            /// </summary>
            public Action<SettingsView> User;
            public IDictionary<string, string> Scales;
            public bool UseScales { get; set; }
            public string ScaleId { get; set; }
            public bool ConnectionOverTcp { get; set; }
            public string SerialPort { get; set; }
            public string TcpAddress { get; set; }
            public int TcpPort { get; set; }
            public bool UseWeightProcessor { get; set; }
            public decimal MinWeight { get; set; }
            public decimal Tolerance { get; set; }
            public void SetAvailableScales(IDictionary<string, string> scales) => Scales = scales;
            public void SetAvailableSerialPorts(string[] serialPorts) { }
            /// <summary>A settings page: the user changes the fields and presses Save.</summary>
            public void Show() { User(this); ApplySettings?.Invoke(this, EventArgs.Empty); }
            public void Close() { }
            public IAwait Await() => throw new NotSupportedException();
            public void ShowError(ErrorInfo errorInfo) { }
            public void ShowMessage(MessageInfo messageInfo) { }
            public void Dispose() { }
        }

        /// <summary>
        /// Carries only an Id for the processor factory to see; it never yields a weight and
        /// ignores any stream.
        /// </summary>
        sealed class FakeScale : IScale
        {
            public Guid Id { get; set; }
            public string GetFriendlyName() => "fake";
            public WeightInfo GetWeightInfo() => null;
            public void SetStream(Stream stream) { }
        }

        /// <summary>
        /// Never raises WeightChanged; the processor test feeds weights straight into AddWeigth.
        /// </summary>
        sealed class FakeControl : IScaleControl
        {
            public event EventHandler<WeightChangedEventArgs> WeightChanged;
            public IScale Scale { get; set; }
            public WeightInfo Weight => null;
            public void Start() { }
            public void Dispose() { }
        }

        /// <summary>
        /// String form of the plugin Guid, as stored in ScalesSettings.ScaleId.
        /// </summary>
        static readonly string TensoId = Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString();

        readonly AppData _appData = new AppData();
        readonly ServiceProvider _sp;
        readonly AutoDetectView _autoDetectView = new AutoDetectView();
        readonly SettingsView _settingsView = new SettingsView();

        public ScaleWorkplaceTests()
        {
            _sp = new ServiceCollection()
                .AddLogging()
                .AddCommonModel()
                .AddWorkplaceModel()
                .AddSingleton<IApplicationData>(_appData)
                .AddPresenter()
                .AddSingleton<IScalesAutoDetectView>(_autoDetectView)
                .AddSingleton<IScalesSettingsView>(_settingsView)
                .BuildServiceProvider();
        }

        public void Dispose()
        {
            // Instances handed to AddSingleton are not disposed by the provider; only services it
            // created are disposed here.
            _sp.Dispose();
            // Checked first because nothing in this class creates the folder; it exists only if a
            // service created it.
            if (Directory.Exists(_appData.ConfigDirectory))
                Directory.Delete(_appData.ConfigDirectory, true);
        }

        ISettingsService Settings => _sp.GetRequiredService<ISettingsService>();

        /// <summary>
        /// Value of a failed FluentResults result throws, so a failed read fails the test instead
        /// of giving a default.
        /// </summary>
        async Task<T> Get<T>() => (await Settings.GetSettingsAsync<T>()).Value;

        [Fact]
        public async Task Factory_OpensTheScaleChosenInSettings()
        {
            using var server = new TensoMScaleServer { Weight = 3.25m };
            // Settings are stored first; the factory reads them back to choose the plugin and the
            // TCP endpoint.
            await Settings.PutSettingsAsync(new ScalesSettings { UseScales = true, ScaleId = TensoId, ConnectionType = ScalesConnectionType.Tcp, TcpAddress = "127.0.0.1", TcpPort = server.Port });
            var weights = new BlockingCollection<WeightInfo>();
            using (var control = await _sp.GetRequiredService<IScalesFactory>().CreateScalesUsingSettingsAsync(default))
            {
                control.WeightChanged += (s, e) => { if (e.WeightInfo != null) weights.Add(e.WeightInfo); };
                control.Start();
                Assert.True(weights.TryTake(out var w, 10000));
                Assert.Equal(3.25m, w.Weight);
            }

            // Over a serial port the same settings choose the plugin and the port; no device here, so no weight.
            var vishay = Melvania.ScaleLib.ScalePlugins.VISHAY_VT200_220.Scale.Guid.ToString();
            // The port does not exist, yet the factory must still return a control, Start must not
            // throw, and control.Scale must be the chosen plugin.
            await Settings.PutSettingsAsync(new ScalesSettings { UseScales = true, ScaleId = vishay, ConnectionType = ScalesConnectionType.SerialPort, SerialPort = "/dev/no-such-port" });
            using (var control = await _sp.GetRequiredService<IScalesFactory>().CreateScalesUsingSettingsAsync(default))
            {
                control.Start();
                Assert.Equal(vishay, control.Scale.Id.ToString());
            }

            // The emulator is the program's own scale: with no device behind its port it still weighs.
            await Settings.PutSettingsAsync(new ScalesSettings { UseScales = true, ScaleId = Melvania.ScaleLib.ScalePlugins.Emulator.Scale.EmulatorId.ToString(), ConnectionType = ScalesConnectionType.SerialPort, SerialPort = "/dev/no-such-port" });
            var emulated = new BlockingCollection<WeightInfo>();
            using (var control = await _sp.GetRequiredService<IScalesFactory>().CreateScalesUsingSettingsAsync(default))
            {
                control.WeightChanged += (s, e) => { if (e.WeightInfo != null) emulated.Add(e.WeightInfo); };
                control.Start();
                // Only stability is checked; the emulated weight's value is left open.
                Assert.True(emulated.TryTake(out var w, 10000));
                Assert.Equal(StableState.Stable, w.StableState);
            }
        }

        /// <summary>
        /// Builds a test weight; revision stays 0 except in the revision-based case.
        /// </summary>
        static WeightInfo W(decimal weight, bool stable = true, ulong revision = 0) =>
            new WeightInfo(weight, stable ? StableState.Stable : StableState.Unstable) { Revision = revision };

        /// <summary>
        /// With MinWeight 0.1 and Tolerance 0.005 from the theory, the first case prints 1 when
        /// W(1) turns stable, skips 1.003 as 0.003 below the tolerance, and prints 2 after 0.05.
        /// The second case prints 0.5 once armed by 0, skips 0.6, and prints 0.7 after the next 0.
        /// The third ignores the unstable 0.05, is armed by the stable 0, then prints 1.2 but not
        /// 1.3.
        /// </summary>
        public static IEnumerable<object[]> ProcessorCases()
        {
            // In the last case the first revision, 1, prints nothing, repeats of a revision are
            // skipped, revisions 2 and 3 print once each, and the null entry is passed to
            // AddWeigth as it is.
            var tenso = Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid;
            // Bizerba-like: each new stable weight at or above the minimum, changes below the tolerance ignored.
            yield return new object[] { WeightProcessorTypes.BizerbaLike, tenso, "BizerbaLikeWeightProcessor",
                new[] { W(0), W(1m, false), W(1m), W(1.003m), W(1m), W(0.05m), W(2m) }, new[] { 1m, 2m } };
            // Less than minimum: armed by a weight below the minimum, prints the next stable weight at or above it.
            yield return new object[] { WeightProcessorTypes.LessThanMinimum, tenso, "LessThanMinimumWeightProcessor",
                new[] { W(1m), W(0m), W(0.5m, false), W(0.5m), W(0.6m), W(0m), W(0.7m) }, new[] { 0.5m, 0.7m } };
            // Through zero: armed only by a stable weight at or below the minimum.
            yield return new object[] { WeightProcessorTypes.ThroughZeroWeight, tenso, "ThroughZeroWeightProcessor",
                new[] { W(1m), W(0.05m, false), W(1m), W(0m), W(1.2m), W(1.3m) }, new[] { 1.2m } };
            // Revision based (chosen for MassaK whatever the settings say): a new revision prints, the first one does not.
            yield return new object[] { WeightProcessorTypes.BizerbaLike, Melvania.ScaleLib.ScalePlugins.MassaK_PTB.Scale.Guid, "RevisionBasedWeightProcessor",
                new[] { W(1m, false, 1), W(1m, false, 1), W(2m, false, 2), null, W(2m, false, 2), W(3m, false, 3) }, new[] { 2m, 3m } };
        }

        [Theory]
        [MemberData(nameof(ProcessorCases))]
        public async Task WeightProcessor_PrintsOnTheSequencesItsRulesCallFor(WeightProcessorTypes type, Guid scaleId, string expectedProcessor, WeightInfo[] weights, decimal[] printed)
        {
            // These thresholds are the numbers the case traces above rely on.
            await Settings.PutSettingsAsync(new WeightProcessorSettings { UseWeightProcessor = true, WeightProcessorType = type, MinWeight = 0.1m, Tolerance = 0.005m });
            // The factory gets a control whose scale carries only the case's Id; in the last case
            // that Id, not the stored type, decides the processor.
            var processor = await _sp.GetRequiredService<IWeightProcessorFactory>().CreateWeightProcessorAsync(new FakeControl { Scale = new FakeScale { Id = scaleId } }, default);
            var prints = new List<decimal>();
            processor.Print += (s, e) => prints.Add(e.Weight.Weight);

            foreach (var w in weights)
                processor.AddWeigth(w);

            // The chosen class is checked by name, so renaming a processor class breaks this test.
            Assert.Equal(expectedProcessor, processor.GetType().Name);
            // Compared element by element, so both the printed values and their order must match.
            Assert.Equal(printed, prints);
        }

        [Fact]
        public async Task AutoDetect_FindsTheScaleOverTcpAndSavesIt()
        {
            using var server = new TensoMScaleServer { Weight = 1.5m };
            // No ScaleId is stored; only the TCP endpoint tells the search where to look.
            await Settings.PutSettingsAsync(new ScalesSettings { ConnectionType = ScalesConnectionType.Tcp, TcpAddress = "127.0.0.1", TcpPort = server.Port });

            // Runs on a worker thread with UiThreadContext and returns once the dialog's Show loop
            // has ended.
            RunOnUiThread(() => _sp.GetRequiredService<IScalesAutoDetectPresenter>().RunAsync());

            Assert.Empty(_autoDetectView.Errors);
            // A success message naming the plugin found must be the only message shown.
            Assert.Equal("Обнаружены весы Тензо-М.", Assert.Single(_autoDetectView.Messages).Message);
            // The Id of the plugin found is written back to the settings.
            Assert.Equal(TensoId, (await Get<ScalesSettings>()).ScaleId);
        }

        [Fact]
        public async Task AutoDetect_ReportsNoScaleWhenNothingAnswers()
        {
            // Binding port 0 lets the system pick a free port; stopping the listener right away
            // leaves a port where connections are refused.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // "kept" stands for an earlier choice that a failed search must leave untouched.
            await Settings.PutSettingsAsync(new ScalesSettings { ScaleId = "kept", ConnectionType = ScalesConnectionType.Tcp, TcpAddress = "127.0.0.1", TcpPort = port });

            RunOnUiThread(() => _sp.GetRequiredService<IScalesAutoDetectPresenter>().RunAsync());

            var message = Assert.Single(_autoDetectView.Messages);
            // The failure arrives as a message of type Failure, not through ShowError.
            Assert.Equal(MessageType.Failure, message.MessageType);
            Assert.Equal("Ошибка подключения весов.", message.Message);
            Assert.Equal("kept", (await Get<ScalesSettings>()).ScaleId);
        }

        [Fact]
        public async Task AutoDetect_CancelStopsTheSearch()
        {
            using var server = new TensoMScaleServer { Weight = 1.5m };
            await Settings.PutSettingsAsync(new ScalesSettings { ConnectionType = ScalesConnectionType.Tcp, TcpAddress = "127.0.0.1", TcpPort = server.Port });
            // Cancel is pressed as soon as the first scale is reported as being checked.
            _autoDetectView.CancelOnFirstCheck = true;
            var started = DateTime.UtcNow;

            RunOnUiThread(() => _sp.GetRequiredService<IScalesAutoDetectPresenter>().RunAsync());

            // The search must end within 8 s of starting.
            Assert.True(DateTime.UtcNow - started < TimeSpan.FromSeconds(8));
            // Only one check was reported before the cancel ended the search.
            Assert.Single(_autoDetectView.Checked);
            Assert.Empty(_autoDetectView.Messages);
            Assert.Empty(_autoDetectView.Errors);
            // Nothing was saved, so ScaleId keeps its unset value.
            Assert.Null((await Get<ScalesSettings>()).ScaleId);
        }

        [Fact]
        public async Task SettingsPresenter_ShowsStoredSettingsAndSavesChanges()
        {
            var vishay = Melvania.ScaleLib.ScalePlugins.VISHAY_VT200_220.Scale.Guid.ToString();
            await Settings.PutSettingsAsync(new ScalesSettings { UseScales = true, ScaleId = vishay, ConnectionType = ScalesConnectionType.SerialPort, SerialPort = "COM3" });
            await Settings.PutSettingsAsync(new WeightProcessorSettings { UseWeightProcessor = true, WeightProcessorType = WeightProcessorTypes.ThroughZeroWeight, MinWeight = 0.1m });
            // Runs inside SettingsView.Show. It first checks that the stored values reached the
            // page, then switches the scale to TCP and raises the minimum weight, as a user would
            // before Save.
            _settingsView.User = v =>
            {
                Assert.True(v.UseScales);
                Assert.Equal(vishay, v.ScaleId);
                Assert.False(v.ConnectionOverTcp);
                Assert.Equal("COM3", v.SerialPort);
                Assert.Equal(0.1m, v.MinWeight);
                // Available scales are keyed by plugin Id, with friendly names as values.
                Assert.Equal("Тензо-М", v.Scales[TensoId]);
                v.ScaleId = TensoId;
                v.ConnectionOverTcp = true;
                v.TcpAddress = "127.0.0.1";
                v.TcpPort = 5001;
                v.MinWeight = 0.25m;
            };

            await _sp.GetRequiredService<IScalesSettingsPresenter>().RunAsync();

            // Saving may finish after RunAsync returns, so the test waits up to 10 s for the new
            // minimum weight before reading both settings.
            var end = DateTime.UtcNow.AddSeconds(10);
            while ((await Get<WeightProcessorSettings>()).MinWeight != 0.25m && DateTime.UtcNow < end)
                await Task.Delay(20);
            var scales = await Get<ScalesSettings>();
            // The tuple compares all four saved scale fields at once.
            Assert.Equal((TensoId, ScalesConnectionType.Tcp, "127.0.0.1", 5001), (scales.ScaleId, scales.ConnectionType, scales.TcpAddress, scales.TcpPort));
            var wp = await Get<WeightProcessorSettings>();
            // Fields the user left alone, the processor flag and type, must survive the save next
            // to the new minimum.
            Assert.Equal((true, WeightProcessorTypes.ThroughZeroWeight, 0.25m), (wp.UseWeightProcessor, wp.WeightProcessorType, wp.MinWeight));
        }

        [Fact]
        public void DeviceCode_FromVolumeSerialPassesTheValidator()
        {
            // Mono has no WMI: start after DeviceCodeProvider's volume serial read, at RequestCode.
            var requestCode = typeof(IDeviceCodeProvider).Assembly
                .GetType("SimplePacking.Model.OperatorWorkplace.Services.Signing.DeviceCodeProvider")
                .GetMethod("RequestCode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // RequestCode is private to the model assembly, so it is reached by reflection and
            // given a fixed volume serial string.
            var code = (string)requestCode.Invoke(null, new object[] { "1234567890" });

            // The validator lives in the editor's presenter assembly, so the test checks that a
            // code made by one assembly is accepted by the other.
            var isValid = typeof(SimplePacking.Presenter.Editor.IPresenter).Assembly
                .GetType("SimplePacking.Presenter.Editor.LicenseManagement.DeviceCodeValidator")
                .GetMethod("IsValid", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

            Assert.Matches("^([2-9A-HJ-NP-Z]{5}-){4}[2-9A-HJ-NP-Z]{5}$", code);
            // The same serial must always give the same code.
            Assert.Equal(code, (string)requestCode.Invoke(null, new object[] { "1234567890" }));
            Assert.True((bool)isValid.Invoke(null, new object[] { code }));
            // Swaps the first character for another one from the allowed alphabet, so the format
            // stays valid and only the validator's own check can reject it.
            var tampered = (code[0] == 'Z' ? "Y" : "Z") + code.Substring(1);
            Assert.False((bool)isValid.Invoke(null, new object[] { tampered }));
        }
    }
}
