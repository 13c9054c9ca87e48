using SimplePacking.Model.Services.License;
using SimplePacking.View.Editor.LicenseManagement;
using System;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.Editor.LicenseManagement
{
    /// <summary>
    /// Registers one device in the licence. Adding is allowed only with a name and a device code
    /// that passes DeviceCodeValidator; the dialog closes once the server accepts the device.
    /// </summary>
    internal class AddDevicePresenter : IAddDevicePresenter
    {
        private readonly IAddDeviceView _view;

        private readonly ILicenseService _licenseService;

        public AddDevicePresenter(IAddDeviceView view, ILicenseService licenseService)
        {
            _view = view;
            _licenseService = licenseService;

            _view.DeviceNameChanged += OnDeviceChanged;
            _view.DeviceCodeChanged += OnDeviceChanged;
            _view.AddDevice += OnAddDevice;

            _view.SetAddButtonEnabled(false);
        }

        private bool CanAdd() => !string.IsNullOrWhiteSpace(_view.DeviceName) && DeviceCodeValidator.IsValid(_view.DeviceCode);

        private void OnDeviceChanged(object sender, EventArgs e)
        {
            _view.SetAddButtonEnabled(CanAdd());
        }

        private async void OnAddDevice(object sender, EventArgs e)
        {
            if (!CanAdd())
            {
                return;
            }

            FluentResults.Result res;

            using (var awaiter = _view.Await())
            {
                res = await _licenseService.RegisterDeviceAsync(new Device { DeviceCode = _view.DeviceCode, Name = _view.DeviceName }, awaiter.CancellationToken);
            }

            if (res.IsSuccess)
            {
                _view.Close();
            }
            else
            {
                _view.ShowError(ErrorHandling.ErrorTranslator.Translate(res.Errors));
            }
        }

        public Task RunAsync()
        {
            // Show is modal, so the task completes after the dialog is closed.
            _view.Show();
            return Task.CompletedTask;
        }
    }
}
