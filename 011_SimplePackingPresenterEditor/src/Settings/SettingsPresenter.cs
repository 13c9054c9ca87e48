/*
 * Loads the HonestSign product groups and certificates into the view's lists, then fills the
 * fields from stored credentials and HonestSign settings. On ApplySettings it copies the fields
 * back into the same objects, saves all four inside _view.Await() and closes the view. About opens
 * the about dialog. Both handlers are attached only while Show runs.
 */
using SimplePacking.Model.Common.Services.Credentials;
using SimplePacking.Model.Common.Services.HonestSign;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.Services.Credentials;
using SimplePacking.View.Editor.Settings;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.Editor.Settings
{
    /// <summary>
    /// Program settings: licensing server login, HonestSign, Ozon and Wildberries. Credentials are
    /// kept through ICredentialsService, HonestSign settings through ISettingsService, whose
    /// monitors pass them on to the HonestSign instance.
    /// </summary>
    internal class SettingsPresenter : ISettingsPresenter
    {
        private readonly ISettingsView _view;
        private readonly ICredentialsService _credentialsService;
        private readonly ISettingsService _settingsService;
        private readonly IHonestSignService _honestSignService;
        private readonly IPresentersFactory _presentersFactory;

        public SettingsPresenter(ISettingsView view,
            ICredentialsService credentialsService,
            ISettingsService settingsService,
            IHonestSignService honestSignService,
            IPresentersFactory presentersFactory)
        {
            _view = view;
            _credentialsService = credentialsService;
            _settingsService = settingsService;
            _honestSignService = honestSignService;
            _presentersFactory = presentersFactory;
        }

        public async Task RunAsync()
        {
            // Loading cannot be cancelled; only the saves in onApply use a token, the one from the
            // view's awaiter.
            var ct = CancellationToken.None;

            // The lists are filled first, because the selected items must be among them.
            var productGroups = (await _honestSignService.GetProductGroupsAsync(ct))
                .Select(pg => new HonestSignProductGroupLocalized(pg, Resource.ResourceManager.GetString("ProductGroup." + pg.ApiName) ?? pg.ApiName))
                .ToArray();
            var certificates = (await _honestSignService.GetCertificatesAsync(ct))
                .Select(c => new HonestSignCertificateLocalized(c, string.Format(Resource.CertificateDisplayName, c.Subject, c.NotAfter)))
                .ToArray();
            _view.SetHonestSignAvailableProductGroups(productGroups);
            _view.SetHonestSignAvailableCertificates(certificates);

            // Credentials not saved yet leave their fields empty.
            var spLicCreds = (await _credentialsService.GetCredentialsAsync<SpLicCreds>(ct)).ValueOrDefault ?? new SpLicCreds();
            var ozonCreds = (await _credentialsService.GetCredentialsAsync<OzonCreds>(ct)).ValueOrDefault ?? new OzonCreds();
            var wildberriesCreds = (await _credentialsService.GetCredentialsAsync<WildberriesCreds>(ct)).ValueOrDefault ?? new WildberriesCreds();
            // HonestSign settings use Value, which throws if the read failed, ending RunAsync
            // before the view is shown.
            var honestSignSettings = (await _settingsService.GetSettingsAsync<HonestSignSettings>(ct)).Value;

            _view.SpLicLogin = spLicCreds.Login;
            _view.SpLicPassword = spLicCreds.Password;
            _view.HonestSignOMSID = honestSignSettings.OMSID;
            _view.HonestSignConnectionId = honestSignSettings.ConnectionId;
            _view.HonestSignUseSandbox = honestSignSettings.UseSandbox;
            // A stored group or thumbprint not found in the loaded lists leaves the selection
            // null, and applying then saves null for it.
            _view.SelectedHonestSignProductGroup = productGroups.FirstOrDefault(pg => pg.ProductGroup.Equals(honestSignSettings.ProductGroup));
            _view.SelectedHonestSignCertificate = certificates.FirstOrDefault(c => c.Certificate.Thumprint == honestSignSettings.CertificateThumbprint);
            _view.OzonClientId = ozonCreds.ClientId;
            _view.OzonApiKey = ozonCreds.ApiKey;
            _view.WildberriesToken = wildberriesCreds.Token;

            async void onApply(object o, EventArgs e)
            {
                spLicCreds.Login = _view.SpLicLogin;
                spLicCreds.Password = _view.SpLicPassword;
                honestSignSettings.OMSID = _view.HonestSignOMSID;
                honestSignSettings.ConnectionId = _view.HonestSignConnectionId;
                honestSignSettings.UseSandbox = _view.HonestSignUseSandbox;
                honestSignSettings.ProductGroup = _view.SelectedHonestSignProductGroup?.ProductGroup;
                honestSignSettings.CertificateThumbprint = _view.SelectedHonestSignCertificate?.Certificate.Thumprint;
                ozonCreds.ClientId = _view.OzonClientId;
                ozonCreds.ApiKey = _view.OzonApiKey;
                wildberriesCreds.Token = _view.WildberriesToken;

                // The four saves run in order inside the view's awaiter; if one throws, the later
                // ones are skipped and the view is not closed.
                using (var awaiter = _view.Await())
                {
                    await _credentialsService.PutCredentialsAsync(spLicCreds, awaiter.CancellationToken);
                    await _settingsService.PutSettingsAsync(honestSignSettings, awaiter.CancellationToken);
                    await _credentialsService.PutCredentialsAsync(ozonCreds, awaiter.CancellationToken);
                    await _credentialsService.PutCredentialsAsync(wildberriesCreds, awaiter.CancellationToken);
                }

                // Closed only after every save completes.
                _view.Close();
            }

            async void onAbout(object o, EventArgs e)
            {
                // A new about presenter is created for each click.
                await _presentersFactory.CreatePresenter<IAboutPresenter>().RunAsync();
            }

            // Handlers are detached once Show returns, so repeated RunAsync calls on the same view
            // do not stack them.
            _view.ApplySettings += onApply;
            _view.About += onAbout;
            _view.Show();
            _view.ApplySettings -= onApply;
            _view.About -= onAbout;
        }
    }
}
