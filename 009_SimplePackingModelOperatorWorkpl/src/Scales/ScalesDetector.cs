/*
 * Finds which known scale model answers on a network endpoint or on one of several serial ports by
 * trying each candidate model in turn. Candidate ids come from the scale library's enumerator,
 * minus the emulator and two other excluded plugins. For each candidate, the factory builds a
 * scale control, the caller's progress callback is invoked, and CheckScalesAsync starts the
 * control and waits for a nonzero weight. The first model that produces one is returned; if none
 * does, the result is null. Cancellation surfaces from the check as OperationCanceledException.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Melvania.ScaleLib.Scale;

using Microsoft.Extensions.Logging;

using DynamicScale = Melvania.ScaleLib.ScalePlugins.ModBusDynamic2.Scale;
using EmulatorScale = Melvania.ScaleLib.ScalePlugins.Emulator.Scale;
using MicrosimScale = Melvania.ScaleLib.ScalePlugins.Microsim.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.Scales
{
    class ScalesDetector : IScalesDetector
    {
        /// <summary>
        /// Wait times in milliseconds, passed to Task.Delay in CheckScalesAsync: one second per
        /// model on each serial port, and ten seconds per model over the network.
        /// </summary>
        const int SerialPortWaitTimeout = 1000;
        const int EthWaitTimeout = 10000;

        private readonly IScalesFactory _scalesFactory;
        private readonly ILogger _logger;

        public ScalesDetector(IScalesFactory scalesFactory, ILogger<ScalesDetector> logger)
        {
            _scalesFactory = scalesFactory;
            _logger = logger;
        }
        public async Task<ScalesDetectionResult?> TryDetectScalesConnectedOverEthAsync(string address,
            int port,
            Action<int, int, IScale> progressCallback,
            CancellationToken ct)
        {
            var allScalesIdsToCheck = GetScalesIdsToCheck();
            var totalIterations = allScalesIdsToCheck.Length;
            var doneIterations = 0;

            _logger.LogInformation("Start scales detection on {Address}:{Port}", address, port);

            foreach (Guid scaleId in allScalesIdsToCheck)
            {
                // A fresh control is built for each candidate id and is disposed by the using
                // declaration when the loop body is left.
                using var scaleControl = _scalesFactory.CreateScales(scaleId.ToString(), address, port);

                // Progress is reported before the check, so the first call carries 0 done out of N
                // total, together with the model about to be tried.
                progressCallback(doneIterations, totalIterations, scaleControl.Scale);

                _logger.LogDebug("Checking scales ({ScalesName}){ScaleId}", scaleControl.Scale.GetFriendlyName(), scaleId);
                var isScalesConnected = await CheckScalesAsync(scaleControl, EthWaitTimeout, ct);
                if (isScalesConnected)
                {
                    _logger.LogInformation("Found scales ({ScalesName}){ScaleId} on {Address}:{Port}", scaleControl.Scale.GetFriendlyName(), scaleId, address, port);
                    
                    // Network detection has no serial port, so SerialPort is null in this result.
                    return new ScalesDetectionResult(null, scaleControl.Scale);
                }

                _logger.LogDebug("Scales has not found {DoneIterations} from {totalIterations}", doneIterations, totalIterations);
                doneIterations++;
            }

            _logger.LogInformation("No one scales has found");
            return null;
        }

        public async Task<ScalesDetectionResult?> TryDetectScalesConnectedToSerialAsync(string[] serialPortsToCheck,
            Action<int, int, IScale, string> progressCallback,
            CancellationToken ct)
        {
            var allKnownScaleIds = GetScalesIdsToCheck();

            // Every model is tried on every port, with ports in the outer loop: 4 candidate ids
            // and 2 ports give 8 iterations, and all ids are tried on the first port before the
            // second.
            var totalIterations = allKnownScaleIds.Length * serialPortsToCheck.Length;
            var doneIterations = 0;
            foreach (var serialPort in serialPortsToCheck)
            {
                _logger.LogInformation("Start scales detection on serial port {SerialPort}", serialPort);

                foreach (var scaleId in allKnownScaleIds)
                {
                    using var scaleControl = _scalesFactory.CreateScales(scaleId.ToString(), serialPort);

                    progressCallback(doneIterations, totalIterations, scaleControl.Scale, serialPort);

                    _logger.LogDebug("Checking scales ({ScalesName}){ScaleId}", scaleControl.Scale.GetFriendlyName(), scaleId);
                    var isScalesConnected = await CheckScalesAsync(scaleControl, SerialPortWaitTimeout, ct);
                    if (isScalesConnected)
                    {
                        _logger.LogInformation("Found scales ({ScalesName}){ScaleId} on {SerialPort}", scaleControl.Scale.GetFriendlyName(), scaleId, serialPort);
                        // Returns at the first port and model that produce a weight; later ports
                        // are not checked.
                        return new ScalesDetectionResult(serialPort, scaleControl.Scale!);
                    }

                    doneIterations++;
                    _logger.LogDebug("Scales has not found {DoneIterations} from {totalIterations}", doneIterations, totalIterations);
                }
            }

            _logger.LogInformation("No one scales has found");
            return null;
        }

        /// <summary>
        /// Candidate ids are recomputed from the library's enumeration on every detection call, and
        /// the three excluded plugins are never probed.
        /// </summary>
        private Guid[] GetScalesIdsToCheck()
        {
            var allKnownScaleIds =
                ScaleEnumerator.Enumerate()
                .Select(s => s.Id)
                .Where(id => id != EmulatorScale.EmulatorId)
                .Where(id => id != DynamicScale.Guid)
                .Where(id => id != MicrosimScale.Guid)
                .ToArray();
            return allKnownScaleIds;
        }

        /// <summary>
        /// Reports whether the control delivers a nonzero weight within waitTimeOut milliseconds.
        /// </summary>
        private async Task<bool> CheckScalesAsync(IScaleControl scaleControl, int waitTimeOut, CancellationToken ct)
        {
            var tcs = new TaskCompletionSource<bool>();
            EventHandler<WeightChangedEventArgs> weightChangedAction = (sender, e) =>
            {
                // Only a non-null, non-default weight counts, so a device that reports exactly
                // zero, such as an empty platform, is treated as not found.
                if (e!.WeightInfo != null && e.WeightInfo.Weight != default)
                {
                    // TrySetResult tolerates further weight events arriving after the first one
                    // has completed the source.
                    tcs.TrySetResult(true);
                }
            };

            // The handler is subscribed before Start so that an event raised as soon as the
            // control starts is not missed.
            scaleControl.WeightChanged += weightChangedAction;
            scaleControl.Start();

            // WhenAny does not throw: if ct is cancelled, the delay ends as canceled and control
            // falls through to the checks below.
            await Task.WhenAny(tcs.Task, Task.Delay(waitTimeOut, ct));
            // The handler is detached before the cancellation check, so it is removed on the
            // cancel path as well.
            scaleControl.WeightChanged -= weightChangedAction;
            ct.ThrowIfCancellationRequested();

            // True only when the handler completed the source before the timeout; a timed-out
            // source is still incomplete and yields false.
            return tcs.Task.IsCompleted && !tcs.Task.IsFaulted && tcs.Task.Result;
        }
    }
}
