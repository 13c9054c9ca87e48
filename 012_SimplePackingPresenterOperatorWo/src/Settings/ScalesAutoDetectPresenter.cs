/*
 * Runs automatic scale detection behind a progress view and saves what it finds into the scales
 * settings. RunAsync links the view's cancel event to a token, starts detection without awaiting
 * it, and shows the view. A continuation then reports the outcome and closes the view. Detection
 * reads the saved connection type, probes either every serial port name the system reports or the
 * configured TCP endpoint, and passes progress to the view.
 */
using Microsoft.Extensions.Logging;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Presenter.Base;
using SimplePacking.View.Base;
using SimplePacking.View.Base.ErrorHandling;
using SimplePacking.View.OperatorWorkplace.Settings;
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.OperatorWorkplace.Settings
{
    internal class ScalesAutoDetectPresenter : IScalesAutoDetectPresenter
    {
        private readonly IScalesAutoDetectView _view;
        private readonly IScalesDetector _scalesDetector;
        private readonly Model.Common.Services.Settings.ISettingsService _settingsService;
        private readonly ILogger _logger;

        public bool DetectionCancelled { get; private set; }
        public ScalesDetectionResult ScalesDetectionResult { get; private set; }

        public ScalesAutoDetectPresenter(IScalesAutoDetectView view, 
            IScalesDetector scalesDetector,
            Model.Common.Services.Settings.ISettingsService settingsService,
            ILogger<ScalesAutoDetectPresenter> logger
            )
        {
            _view = view;
            _scalesDetector = scalesDetector;
            _settingsService = settingsService;
            _logger = logger;
        }

        public IView GetView()
        {
            return _view;
        }

        public Task RunAsync()
        {
            // One token serves both the cancel button and the cancel after Show, so either of them
            // stops detection.
            var cts = new CancellationTokenSource();
            void onCancel(object o, EventArgs e)
            {
                cts.Cancel();
            }
            _view.OnCancelClicked += onCancel;
            // Started before Show and not awaited here; its outcome is handled only by the
            // continuation below.
            var task = StartDetection(cts.Token);
            task.ContinueWith(t =>
            {
                // A fault logs the exception and shows an error. A cancelled run shows nothing.
                // Otherwise a null result is reported as a failure message rather than an error.
                // The view is closed in every case.
                if (t.IsFaulted)
                {
                    _logger.LogError(t.Exception, "Scales detection failed");
                    _view.ShowError(new ErrorInfo(
                        Resource.ScalesDetectionFailure,
                        Resource.ScalesDetectionTitle,
                        ErrorSeverity.Error));
                }
                else if (!t.IsCanceled)
                {
                    if (t.Result != null)
                    {
                        _view.ShowMessage(new MessageInfo(
                            BuildSuccessfulyDetectionResultMessage(t.Result),
                            Resource.ScalesDetectionTitle,
                            MessageType.Info));
                    }
                    else
                    {
                        _view.ShowMessage(new MessageInfo(
                            Resource.ScalesDetectionFailure,
                            Resource.ScalesDetectionTitle,
                            MessageType.Failure));
                    }
                }
                _view.Close();
                return t;
            });
            _view.Show();
            // Once Show returns, any detection still running is cancelled and the cancel handler
            // is detached; the method then completes without waiting for the continuation.
            cts.Cancel();
            _view.OnCancelClicked -= onCancel;
            return Task.CompletedTask;
        }

        private async Task<ScalesDetectionResult> StartDetection(CancellationToken ct)
        {
            // The saved connection type decides which probe runs, and the same token covers the
            // settings read, the probe and the save.
            var scalesSettings = (await _settingsService.GetSettingsAsync<ScalesSettings>(ct)).Value;
            ScalesDetectionResult res;
            if (scalesSettings.ConnectionType == ScalesConnectionType.SerialPort)
            {
                _view.SetCheckingOverEth(false);
                res = await _scalesDetector.TryDetectScalesConnectedToSerialAsync(
                    SerialPort.GetPortNames(),
                    (done, total, scale, checkinSerialPort) =>
                    {
                        _view.SetCheckingScales(scale.GetFriendlyName());
                        _view.SetCheckingSerialPort(checkinSerialPort);
                        // Progress is a truncated percentage: 3 of 8 checks done gives 37.5, which
                        // is shown as 37.
                        _view.SetProgress((int)((float)done / (float)total * 100));
                    },
                    ct);
            }
            else
            {
                _view.SetCheckingOverEth(true);
                res = await _scalesDetector.TryDetectScalesConnectedOverEthAsync(
                    scalesSettings.TcpAddress,
                    scalesSettings.TcpPort,
                    (done, total, scale) =>
                    {
                        _view.SetCheckingScales(scale.GetFriendlyName());
                        _view.SetProgress((int)((float)done / (float)total * 100));
                    },
                    ct);
            }
            // Only a found scale changes settings: its id is stored as a string along with the
            // result's serial port, and the settings are saved.
            if (res != null)
            {
                scalesSettings.ScaleId = res.Scale.Id.ToString();
                scalesSettings.SerialPort = res.SerialPort;
                await _settingsService.PutSettingsAsync(scalesSettings, ct);
            }
            return res;
        }

        /// <summary>
        /// Starts with the success text and the scale's friendly name, adds the port sentence only
        /// when the result has a serial port, and always ends with a period.
        /// </summary>
        private string BuildSuccessfulyDetectionResultMessage(ScalesDetectionResult detectionResult)
        {
            var sb = new StringBuilder();
            sb.AppendFormat(Resource.ScalesDetectionSuccessfuly, detectionResult.Scale.GetFriendlyName());
            if (detectionResult.SerialPort != null)
            {
                sb.AppendFormat(Resource.ScalesDetectionSuccessfulyOnSerialPort, detectionResult.SerialPort);
            }
            sb.Append('.');
            return sb.ToString();
        }
    }
}
