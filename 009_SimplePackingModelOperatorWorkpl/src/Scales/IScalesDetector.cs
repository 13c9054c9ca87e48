/*
 * Contract for probing a network endpoint or a list of serial ports for a connected scale; each
 * method yields null when nothing answers and reports progress through its callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Melvania.ScaleLib.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.Scales
{
    public interface IScalesDetector
    {
        Task<ScalesDetectionResult?> TryDetectScalesConnectedOverEthAsync(string address, int port, Action<int, int, IScale> progressCallback, CancellationToken ct);
        Task<ScalesDetectionResult?> TryDetectScalesConnectedToSerialAsync(string[] serialPortsToCheck, Action<int, int, IScale, string> progressCallback, CancellationToken ct);
    }
}
