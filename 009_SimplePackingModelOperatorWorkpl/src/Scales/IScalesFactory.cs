/*
 * Creates IScaleControl instances for a serial port, for a TCP address and port, or for the
 * connection chosen in ScalesSettings.
 */
using System.Threading;
using System.Threading.Tasks;

using Melvania.ScaleLib.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.Scales
{
    public interface IScalesFactory
    {
        IScaleControl CreateScales(string scaleId, string serialPort);

        IScaleControl CreateScales(string scaleId, string address, int port);

        /// <summary>
        /// Весы, выбранные в ScalesSettings; не запущены
        /// </summary>
        Task<IScaleControl> CreateScalesUsingSettingsAsync(CancellationToken ct);
    }
}
