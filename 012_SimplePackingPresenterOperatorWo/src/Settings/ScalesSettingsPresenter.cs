/*
 * Edits scale connection and weight-processor settings in one view. RunAsync loads both settings
 * objects and fills the view with them, along with the enumerated scale types and serial port
 * names. It then subscribes an apply handler before showing the view. The handler copies every
 * field from the view back into the same loaded objects and saves both, so repeated applies keep
 * updating those instances.
 */
using Melvania.ScaleLib.Scale;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using SimplePacking.Presenter.Base;
using SimplePacking.View.Base;
using SimplePacking.View.OperatorWorkplace.Settings;
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.OperatorWorkplace.Settings
{
    internal class ScalesSettingsPresenter : IScalesSettingsPresenter
    {
        private readonly IScalesSettingsView _view;
        private readonly ISettingsService _settingsService;

        public ScalesSettingsPresenter(IScalesSettingsView view, ISettingsService settingsService)
        {
            _view = view;
            _settingsService = settingsService;
        }

        public IView GetView()
        {
            return _view;
        }

        public async Task RunAsync()
        {
            // Both settings are loaded before showing the view, so a failed read throws before the
            // screen opens.
            var scalesSettings = (await _settingsService.GetSettingsAsync<ScalesSettings>()).Value;
            var wpSettings = (await _settingsService.GetSettingsAsync<WeightProcessorSettings>()).Value;

            // Scale choices are keyed by id string, with the friendly name as the label;
            // ToDictionary throws if two scales share an id.
            _view.SetAvailableScales(ScaleEnumerator.Enumerate().ToDictionary(s => s.Id.ToString(), s => s.GetFriendlyName()));
            _view.SetAvailableSerialPorts(SerialPort.GetPortNames());
            _view.UseScales = scalesSettings.UseScales;
            _view.ScaleId = scalesSettings.ScaleId;
            // The view holds a TCP flag: Tcp maps to true and any other connection type shows as
            // serial; applying maps false back to SerialPort.
            _view.ConnectionOverTcp = scalesSettings.ConnectionType == ScalesConnectionType.Tcp;
            _view.SerialPort = scalesSettings.SerialPort;
            _view.TcpAddress = scalesSettings.TcpAddress;
            _view.TcpPort = scalesSettings.TcpPort;
            _view.UseWeightProcessor = wpSettings.UseWeightProcessor;
            _view.MinWeight = wpSettings.MinWeight;
            _view.Tolerance = wpSettings.Tolerance;

            // Because this handler is async void, its exceptions are not returned to RunAsync or
            // to the view's event raiser as a task.
            async void onApply(object o, EventArgs e)
            {
                scalesSettings.UseScales = _view.UseScales;
                scalesSettings.ScaleId = _view.ScaleId;
                scalesSettings.ConnectionType = _view.ConnectionOverTcp ? ScalesConnectionType.Tcp : ScalesConnectionType.SerialPort;
                scalesSettings.SerialPort = _view.SerialPort;
                scalesSettings.TcpAddress = _view.TcpAddress;
                scalesSettings.TcpPort = _view.TcpPort;
                wpSettings.UseWeightProcessor = _view.UseWeightProcessor;
                wpSettings.MinWeight = _view.MinWeight;
                wpSettings.Tolerance = _view.Tolerance;
                // Scales settings are saved first; if that save throws, the weight-processor
                // settings are not written.
                await _settingsService.PutSettingsAsync(scalesSettings);
                await _settingsService.PutSettingsAsync(wpSettings);
            }
            // The view is a settings page: it stays open after Show and saves on each apply.
            _view.ApplySettings += onApply;
            _view.Show();
        }
    }
}
