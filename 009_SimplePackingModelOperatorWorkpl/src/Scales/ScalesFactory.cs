/*
 * Builds scale controls through ScaleControlFactory, and the settings-based overload chooses
 * serial or TCP from ScalesSettings.
 */
using System.Threading;
using System.Threading.Tasks;

using Melvania.ScaleLib.Scale;

using SimplePacking.Model.Common.Services.Settings;

namespace SimplePacking.Model.OperatorWorkplace.Services.Scales
{
    class ScalesFactory : IScalesFactory
    {
        private readonly ISettingsService _settingsService;

        public ScalesFactory(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        public IScaleControl CreateScales(string scaleId, string serialPort)
        {
            return ScaleControlFactory.CreateScaleControl(scaleId, serialPort);
        }

        public IScaleControl CreateScales(string scaleId, string address, int port)
        {
            return ScaleControlFactory.CreateScaleControl(scaleId, address, port);
        }

        public async Task<IScaleControl> CreateScalesUsingSettingsAsync(CancellationToken ct)
        {
            // Reading Value of a failed FluentResults result throws, so a settings read failure
            // surfaces here as an exception, not as a result.
            var settings = (await _settingsService.GetSettingsAsync<ScalesSettings>(ct)).Value;
            // Any connection type other than SerialPort takes the TCP overload with TcpAddress and
            // TcpPort.
            if (settings.ConnectionType == ScalesConnectionType.SerialPort)
                return CreateScales(settings.ScaleId, settings.SerialPort);
            return CreateScales(settings.ScaleId, settings.TcpAddress, settings.TcpPort);
        }
    }
}
