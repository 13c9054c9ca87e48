/*
 * Presents the license and its registered devices. RunAsync loads license info from the license
 * service, pushes it into the view and shows the view only if loading succeeded. Later view events
 * either rename a device through the service or run the add-device presenter and then reload. The
 * last successfully loaded LicenseInfo is cached and is used to restore a device name after a
 * failed rename.
 */
using SimplePacking.Model.Services.License;
using SimplePacking.View.Editor;
using SimplePacking.View.Editor.LicenseManagement;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.Editor.LicenseManagement
{
    internal class LicenseManagementPresenter : ILicenseManagementPresenter, IPresenter
    {
        private readonly ILicenseManagementView _view;

        private readonly ILicenseService _licenseService;

        private readonly IPresentersFactory _presentersFactory;

        /// <summary>
        /// Set only by a successful load; a failed load leaves the previous value in place.
        /// </summary>
        private LicenseInfo _licenseInfo;

        public LicenseManagementPresenter(ILicenseManagementView view,
            ILicenseService licenseService,
            IPresentersFactory presentersFactory)
        {
            _view = view;
            _licenseService = licenseService;

            _view.AddDevice += OnAddDevice;
            _view.RenameDevice += OnRenameDevice;

            // Adding stays disabled until license info arrives and the device count can be checked
            // against the limit.
            _view.SetAddingDeviceAllowed(false);

            _presentersFactory = presentersFactory;
        }

        /// <summary>
        /// Runs as an async void event handler, so raising the view's event does not wait for the
        /// rename to finish.
        /// </summary>
        private async void OnRenameDevice(object sender, RenameDeviceEventArgs e)
        {
            FluentResults.Result renameRes;

            // The awaiter is disposed right after the service call, so its cancellation token
            // covers only the rename request.
            using (var awaiter = _view.Await())
            {
                renameRes = await _licenseService.RenameDeviceAsync(e.DeviceCode, e.NewDeviceName, awaiter.CancellationToken);
            }

            if (renameRes.IsSuccess)
            {
                _view.SetDeviceName(e.DeviceCode, e.NewDeviceName);
            }
            else
            {
                _view.ShowError(ErrorHandling.ErrorTranslator.Translate(renameRes.Errors));

                // The view may already show the typed name, so the name from the cached license
                // info is put back; a device code not found in the cache leaves the view
                // unchanged.
                var device = _licenseInfo.Devices.FirstOrDefault(d => d.DeviceCode == e.DeviceCode);

                if (device != null)
                {
                    _view.SetDeviceName(device.DeviceCode, device.Name);
                }
            }
        }

        private async void OnAddDevice(object sender, EventArgs e)
        {
            var presenter = _presentersFactory.CreatePresenter<IAddDevicePresenter>();
            // The add-device presenter is awaited to completion before reloading, so the device
            // list, limits and add button reflect any device it registered.
            await presenter.RunAsync();

            await ReloadAsync();
        }

        public async Task RunAsync()
        {
            FluentResults.Result<LicenseInfo> res;

            using (var awaiter = _view.Await())
            {
                res = await _licenseService.GetLicenseInfoAsync(awaiter.CancellationToken);
            }

            HandleGetLicenseInfoRes(res);

            // The view is shown only after a successful first load; on failure only the error is
            // displayed.
            if (res.IsSuccess)
            {
                _view.Show();
            }
        }

        /// <summary>
        /// Performs the same load as RunAsync but never shows the view, so it serves to refresh one
        /// that is already open.
        /// </summary>
        async Task ReloadAsync()
        {
            FluentResults.Result<LicenseInfo> res;

            using (var awaiter = _view.Await())
            {
                res = await _licenseService.GetLicenseInfoAsync(awaiter.CancellationToken);
            }

            HandleGetLicenseInfoRes(res);
        }

        private void HandleGetLicenseInfoRes(FluentResults.Result<LicenseInfo> res)
        {
            if (res.IsSuccess)
            {
                _licenseInfo = res.Value;

                _view.SetDevices(_licenseInfo.Devices);
                // Adding is allowed while devices are under the limit: with a limit of 3, two
                // devices allow it and three do not.
                _view.SetAddingDeviceAllowed(_licenseInfo.Devices.Count < _licenseInfo.DevicesLimit);
                // The second argument flags expiry within three days: 2.5 days left gives true,
                // and an already passed date gives a negative span and is flagged too.
                _view.SetExpiresAt(_licenseInfo.ExpiresAt, (_licenseInfo.ExpiresAt - DateTime.Now).TotalDays < 3);
                // The flag is true while free slots remain, the same condition used for allowing
                // adds.
                _view.SetDevicesLimit(_licenseInfo.DevicesLimit, _licenseInfo.DevicesLimit - _licenseInfo.Devices.Count > 0);
            }
            else
            {
                _view.ShowError(ErrorHandling.ErrorTranslator.Translate(res.Errors));
            }
        }
    }
}
