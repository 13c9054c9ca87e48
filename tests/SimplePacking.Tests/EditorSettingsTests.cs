/*
 * Tests the editor's settings, About, project settings and licence-management presenters by
 * resolving them from a real host that carries the editor's registrations, with scripted fake
 * views registered over the window registrations. Each fake view runs the test's user steps from
 * its OnShow callback inside Show, so the steps run while the presenter is showing the view. The
 * steps set fields and raise the view's events, and afterwards the test asserts what the presenter
 * wrote back to the view, to storage, to the project or to the licence service. Views are handed
 * out in queue order per resolve, so a second run of a presenter gets the second view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Common;

using FluentResults;

using LicenseServer;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using SimplePacking.Model.Common;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Credentials;
using SimplePacking.Model.Common.Services.ForProject;
using SimplePacking.Model.Common.Services.HonestSign;
using SimplePacking.Model.Common.Services.License;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services.Signing;
using SimplePacking.Model.Services.Credentials;
using SimplePacking.Model.Services.License;
using SimplePacking.Presenter.Editor;
using SimplePacking.Presenter.Editor.ErrorHandling;
using SimplePacking.Presenter.Editor.LicenseManagement;
using SimplePacking.Presenter.Editor.Settings;
using SimplePacking.Transitional;
using SimplePacking.View.Editor;
using SimplePacking.View.Editor.LicenseManagement;
using SimplePacking.View.Editor.Settings;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>A view of the editor whose Show runs the test's user steps (the real views show modally).</summary>
    abstract class FakeEditorView : IView
    {
        /// <summary>
        /// Runs synchronously inside Show, so every user step, and any presenter reaction to the
        /// events it raises, happens before Show returns.
        /// </summary>
        public Action OnShow;
        /// <summary>
        /// Counts calls to Show, so tests can check a view was shown once or never.
        /// </summary>
        public int Shown;
        public bool Closed;
        public List<ErrorInfo> Errors { get; } = new List<ErrorInfo>();

        public void Show() { Shown++; OnShow?.Invoke(); }
        public void Close() { Closed = true; }
        /// <summary>
        /// Gives every awaited operation CancellationToken.None, so no presenter work is cancelled
        /// through the view.
        /// </summary>
        public IAwait Await() => new NoAwait();
        /// <summary>
        /// Errors are collected rather than displayed, so tests can assert their message, title and
        /// severity.
        /// </summary>
        public void ShowError(ErrorInfo errorInfo) { Errors.Add(errorInfo); }
        public void Dispose() { }

        sealed class NoAwait : IAwait
        {
            public CancellationToken CancellationToken => CancellationToken.None;
            public void Dispose() { }
        }
    }

    sealed class FakeSettingsView : FakeEditorView, ISettingsView
    {
        public event EventHandler<EventArgs> ApplySettings;
        public event EventHandler<EventArgs> About;
        /// <summary>
        /// Stands for the user pressing Apply: raises ApplySettings so the presenter reads the
        /// properties back.
        /// </summary>
        public void Apply() => ApplySettings?.Invoke(this, EventArgs.Empty);
        public void ClickAbout() => About?.Invoke(this, EventArgs.Empty);

        public string SpLicLogin { get; set; }
        public string SpLicPassword { get; set; }
        public string HonestSignOMSID { get; set; }
        public string HonestSignConnectionId { get; set; }
        public bool HonestSignUseSandbox { get; set; }
        public HonestSignProductGroupLocalized SelectedHonestSignProductGroup { get; set; }
        public HonestSignCertificateLocalized SelectedHonestSignCertificate { get; set; }
        public string OzonClientId { get; set; }
        public string OzonApiKey { get; set; }
        public string WildberriesToken { get; set; }
        /// <summary>
        /// Filled only by the presenter through the setters below; the test picks its selections
        /// from these arrays so they match the items the presenter offered.
        /// </summary>
        public HonestSignProductGroupLocalized[] ProductGroups;
        public HonestSignCertificateLocalized[] Certificates;
        public void SetHonestSignAvailableProductGroups(HonestSignProductGroupLocalized[] productGroups) { ProductGroups = productGroups; }
        public void SetHonestSignAvailableCertificates(HonestSignCertificateLocalized[] certificates) { Certificates = certificates; }
    }

    sealed class FakeAboutView : FakeEditorView, IAboutView
    {
        public string AppName { get; set; }
        public string Version { get; set; }
        public string CopyRight { get; set; }
        public string LicenseRtf { get; set; }
    }

    sealed class FakeProjectSettingsView : FakeEditorView, IProjectSettingsView
    {
        public event EventHandler<EventArgs> ApplySettings;
        public event EventHandler<EventArgs> BoxesMarkCheckedChanged;
        public event EventHandler<EventArgs> PalletesMarkCheckedChanged;
        public event EventHandler<EventArgs> ParseBarcodeCheckedChanged;
        public event EventHandler<EventArgs> BoxCustomLabelSizeCheckedChanged;
        public event EventHandler<EventArgs> PalletCustomLabelSizeCheckedChanged;
        public event EventHandler<EventArgs> CloseView;

        /// <summary>The OK button: apply, then close; Cancel only closes.</summary>
        public void Ok() { ApplySettings?.Invoke(this, EventArgs.Empty); CloseView?.Invoke(this, EventArgs.Empty); }
        public void Cancel() => CloseView?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// Each Check method sets the box first and then raises the change event, in the order a
        /// real checkbox would, so the presenter sees the new value when it reacts.
        /// </summary>
        public void CheckPallets(bool value) { PalletesMark = value; PalletesMarkCheckedChanged?.Invoke(this, EventArgs.Empty); }
        public void CheckBoxCustomSize(bool value) { MySizeBoxLabel = value; BoxCustomLabelSizeCheckedChanged?.Invoke(this, EventArgs.Empty); }
        public void CheckPalletCustomSize(bool value) { MySizePalleteLabel = value; PalletCustomLabelSizeCheckedChanged?.Invoke(this, EventArgs.Empty); }

        public string ProjectName { get; set; }
        public bool OperatorSelection { get; set; }
        public bool BoxesMark { get; set; }
        public bool PalletesMark { get; set; }
        public bool ParseBarcode { get; set; }
        public int PortionLabelCopies { get; set; }
        public int PortionLabelWidth { get; set; }
        public int PortionLabelHeight { get; set; }
        public int BoxLabelCopies { get; set; }
        public bool MySizeBoxLabel { get; set; }
        public int? BoxLabelWidth { get; set; }
        public int? BoxLabelHeight { get; set; }
        public int PalleteLabelCopies { get; set; }
        public bool MySizePalleteLabel { get; set; }
        public int? PalleteLabelWidth { get; set; }
        public int? PalleteLabelHeight { get; set; }
        public int ProductCodePosition { get; set; }
        public int ProductCodeLength { get; set; }
        public int WeightPosition { get; set; }
        public int WeightLength { get; set; }
        public int DigitCountAfterComa { get; set; }
        public bool BoxGroupIsEnabled { get; set; }
        public bool PalleteGroupIsEnabled { get; set; }
        public bool ParceBarcodeGroupIsEnabled { get; set; }
        public bool IsBoxMyWidthEnabled { get; set; }
        public bool IsBoxMyHeightEnabled { get; set; }
        public bool IsPalleteMyWidthEnabled { get; set; }
        public bool IsPalleteMyHeightEnabled { get; set; }
    }

    sealed class FakeLicenseManagementView : FakeEditorView, ILicenseManagementView
    {
        public event EventHandler<EventArgs> AddDevice;
        public event EventHandler<RenameDeviceEventArgs> RenameDevice;
        public void ClickAdd() => AddDevice?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// RenameDeviceEventArgs takes the new name first and the device code second, the reverse
        /// of this method's parameters.
        /// </summary>
        public void Rename(string deviceCode, string newName) => RenameDevice?.Invoke(this, new RenameDeviceEventArgs(newName, deviceCode));

        public bool AddingAllowed;
        public List<Device> Devices;
        /// <summary>
        /// Holds only the last values the presenter set; a relisting overwrites them.
        /// </summary>
        public (DateTime At, bool Highlight) ExpiresAt;
        public (int Limit, bool Highlight) DevicesLimit;
        public List<(string Code, string Name)> NamesSet { get; } = new List<(string, string)>();
        public void SetAddingDeviceAllowed(bool enabled) { AddingAllowed = enabled; }
        /// <summary>
        /// ToList copies the devices, so Devices is a snapshot of the last listing and does not
        /// change when the service's own list grows.
        /// </summary>
        public void SetDevices(IReadOnlyCollection<Device> devices) { Devices = devices.ToList(); }
        public void SetExpiresAt(DateTime expiresAt, bool highlight) { ExpiresAt = (expiresAt, highlight); }
        public void SetDevicesLimit(int limit, bool highlight) { DevicesLimit = (limit, highlight); }
        /// <summary>
        /// Every name the presenter writes is recorded in order, including a name restored after a
        /// failed rename.
        /// </summary>
        public void SetDeviceName(string deviceCode, string newDeviceName) { NamesSet.Add((deviceCode, newDeviceName)); }
    }

    sealed class FakeAddDeviceView : FakeEditorView, IAddDeviceView
    {
        public event EventHandler<EventArgs> DeviceNameChanged;
        public event EventHandler<EventArgs> DeviceCodeChanged;
        public event EventHandler<EventArgs> AddDevice;
        public bool AddEnabled;
        /// <summary>
        /// Only TypeCode and TypeName change these, each raising its change event as typing would.
        /// </summary>
        public string DeviceCode { get; private set; } = "";
        public string DeviceName { get; private set; } = "";
        public void TypeCode(string code) { DeviceCode = code; DeviceCodeChanged?.Invoke(this, EventArgs.Empty); }
        public void TypeName(string name) { DeviceName = name; DeviceNameChanged?.Invoke(this, EventArgs.Empty); }
        /// <summary>The Add button raises its event only while enabled; the presenter is also asked with it disabled.</summary>
        public void ClickAdd() => AddDevice?.Invoke(this, EventArgs.Empty);
        public void SetAddButtonEnabled(bool enable) { AddEnabled = enable; }
    }

    /// <summary>The licensing server behind the licence check: it hands out the test's LicenseInfo and takes registrations.</summary>
    sealed class LicenseBehindTheCheck : ILicenseService
    {
        /// <summary>
        /// The same Info object is returned by every call, so changes the test or
        /// RegisterDeviceAsync make to it show up in the next listing.
        /// </summary>
        public LicenseInfo Info;
        /// <summary>
        /// Succeeds until the test swaps in a failure; every later rename gets that result.
        /// </summary>
        public Result RenameResult = Result.Ok();
        public List<Device> Registered { get; } = new List<Device>();

        public Task<Result<LicenseInfo>> GetLicenseInfoAsync(CancellationToken ct) => Task.FromResult(Result.Ok(Info));

        public Task<Result> RegisterDeviceAsync(Device device, CancellationToken ct)
        {
            Registered.Add(device);
            // Adding to Info.Devices as well means a relisting after registration reports the new
            // device.
            Info.Devices.Add(device);
            return Task.FromResult(Result.Ok());
        }

        public Task<Result> RenameDeviceAsync(string deviceCode, string newDeviceName, CancellationToken ct) => Task.FromResult(RenameResult);

        /// <summary>
        /// Not used by these tests; any call throws.
        /// </summary>
        public Task<Result<byte[]>> GetSigningTokenAsync(CancellationToken ct) => throw new NotSupportedException();
    }

    /// <summary>Program settings, project settings, About and licence management of the editor, through its presenters (011).</summary>
    public sealed class EditorSettingsTests : IDisposable, IClassFixture<HonestSignCertificate>
    {
        /// <summary>
        /// Each test gets a fresh class instance from xUnit and so its own unique temporary
        /// directory, which Dispose deletes recursively.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "sp-editor-" + Guid.NewGuid().ToString("N"));
        readonly List<IHost> m_hosts = new List<IHost>();
        /// <summary>
        /// The certificate fixture is shared by all tests of the class; its thumbprint and serial
        /// number identify the certificate the settings store.
        /// </summary>
        readonly HonestSignCertificate m_certificate;

        public EditorSettingsTests(HonestSignCertificate certificate)
        {
            m_certificate = certificate;
        }

        public void Dispose()
        {
            // Hosts are disposed before the directory is deleted, so nothing the hosts own still
            // points into it.
            foreach (var host in m_hosts) host.Dispose();
            if (Directory.Exists(m_dir)) Directory.Delete(m_dir, true);
        }

        /// <summary>The editor's registrations (AddCommonModel, the editor presenters) with the test's views in place of the windows.</summary>
        IServiceProvider Services(Action<IServiceCollection> views, Dictionary<string, string> config = null)
        {
            // A null configuration becomes an empty in-memory one, so only tests that need a
            // server address pass settings.
            var host = new HostBuilder()
                .ConfigureAppConfiguration(c => c.AddInMemoryCollection(config ?? new Dictionary<string, string>()))
                .ConfigureServices(services =>
                {
                    services.AddCommonModel()
                        .AddPresenter()
                        .AddSingleton<IApplicationData>(new TestApplicationData(m_dir));
                    // The test's views are registered after the editor's own services; Microsoft
                    // DI resolves the last registration of a service type, so the fakes win over
                    // the windows.
                    views(services);
                })
                .Build();
            // Kept so Dispose can release every host a test built.
            m_hosts.Add(host);
            return host.Services;
        }

        /// <summary>Each resolve of the view hands out the next of the given views.</summary>
        static void Views<T>(IServiceCollection services, params T[] views) where T : class
        {
            // The queue is captured by the factory closure: each resolve dequeues the next view,
            // and one resolve more than the views given throws from Dequeue on an empty queue.
            var queue = new Queue<T>(views);
            services.AddTransient(_ => queue.Dequeue());
        }

        /// <summary>
        /// Calls the non-public static RequestCode of the operator workplace's DeviceCodeProvider
        /// by reflection; if that type or method cannot be found, GetType or GetMethod yields null
        /// and the test fails with a NullReferenceException.
        /// </summary>
        static string ValidDeviceCode(string volumeSerial)
        {
            // The operator workplace's code for a volume serial: the code a device shows in its About page.
            var requestCode = typeof(IDeviceCodeProvider).Assembly
                .GetType("SimplePacking.Model.OperatorWorkplace.Services.Signing.DeviceCodeProvider")
                .GetMethod("RequestCode", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)requestCode.Invoke(null, new object[] { volumeSerial });
        }

        /// <summary>
        /// Reads the presenter assembly's resource text for the current UI culture, so assertions
        /// compare against whatever message the presenter would show rather than a copied string.
        /// </summary>
        static string ErrorText(string name) =>
            new System.Resources.ResourceManager("SimplePacking.Presenter.Editor.Resource", typeof(IPresentersFactory).Assembly).GetString(name);

        [Fact]
        public async Task ProgramSettings_AreShownFromStorage_Applied_ShownAgain_AndReachTheHonestSignInstance()
        {
            // CreateDirectory returns the directory even when it already exists, so the database
            // file goes inside this test's directory.
            var honestSign = new global::HonestSign.HonestSign(Path.Combine(Directory.CreateDirectory(m_dir).FullName, "honestsign.db"), true);
            FakeSettingsView first = new FakeSettingsView(), second = new FakeSettingsView();
            var sp = Services(s => { Views<ISettingsView>(s, first, second); s.AddTransitional(honestSign); });
            // Credentials and HonestSign settings are stored before the presenter runs, so the
            // first view must show them as loaded from storage.
            await sp.GetRequiredService<ICredentialsService>().PutCredentialsAsync(new SpLicCreds { Login = "packer", Password = "secret" }, default);
            await sp.GetRequiredService<ISettingsService>().PutSettingsAsync(new HonestSignSettings { OMSID = "oms-1", ProductGroup = new HonestSignProductGroup("milk", 8, 20) });

            first.OnShow = () =>
            {
                Assert.Equal(("packer", "secret", "oms-1"), (first.SpLicLogin, first.SpLicPassword, first.HonestSignOMSID));
                Assert.Equal("Молочная продукция", first.SelectedHonestSignProductGroup.DisplayName);
                // No certificate was stored, so none is selected; no Wildberries token was stored
                // either.
                Assert.Null(first.SelectedHonestSignCertificate);
                Assert.Null(first.WildberriesToken);

                first.SpLicLogin = "packer2";
                first.HonestSignOMSID = "oms-2";
                first.HonestSignConnectionId = "conn-2";
                first.HonestSignUseSandbox = true;
                first.SelectedHonestSignProductGroup = first.ProductGroups.Single(g => g.ProductGroup.ApiName == "water");
                // The fixture's certificate is found among the presenter's offered certificates by
                // thumbprint (the property is spelled Thumprint).
                first.SelectedHonestSignCertificate = first.Certificates.Single(c => c.Certificate.Thumprint == m_certificate.Certificate.Thumbprint);
                first.OzonClientId = "ozon-id";
                first.OzonApiKey = "ozon-key";
                first.WildberriesToken = "wb-token";
                first.Apply();
            };
            await sp.GetRequiredService<ISettingsPresenter>().RunAsync();
            // Closing can arrive after RunAsync returns, so the test polls every 20 ms for up to
            // 100 tries, about two seconds, before asserting it.
            for (int i = 0; i < 100 && !first.Closed; i++) await Task.Delay(20);
            Assert.True(first.Closed);

            // The monitor has put the saved settings into the HonestSign instance.
            Assert.Equal(("oms-2", "conn-2", true), (honestSign.Settings.OMSId, honestSign.Settings.ConnIdentifier, honestSign.Settings.IsSandbox));
            Assert.Equal("water", honestSign.Settings.ProductGroup.ApiName);
            // The HonestSign instance receives the certificate's serial number, while the view
            // identifies the same certificate by thumbprint.
            Assert.Equal(m_certificate.Certificate.SerialNumber, honestSign.Settings.Certificate);

            second.OnShow = () =>
            {
                // The password was never changed in the first view, so the stored value survives
                // the apply next to the changed login.
                Assert.Equal(("packer2", "secret", "oms-2", "conn-2", true), (second.SpLicLogin, second.SpLicPassword, second.HonestSignOMSID,
                    second.HonestSignConnectionId, second.HonestSignUseSandbox));
                Assert.Equal("Питьевая вода", second.SelectedHonestSignProductGroup.DisplayName);
                Assert.Equal(m_certificate.Certificate.Thumbprint, second.SelectedHonestSignCertificate.Certificate.Thumprint);
                Assert.Equal(("ozon-id", "ozon-key", "wb-token"), (second.OzonClientId, second.OzonApiKey, second.WildberriesToken));
            };
            // The second run resolves the second queued view and must load everything the first
            // run applied.
            await sp.GetRequiredService<ISettingsPresenter>().RunAsync();
            Assert.Equal(1, second.Shown);
            // Without Apply the second view is never closed by the presenter.
            Assert.False(second.Closed);
        }

        [Fact]
        public async Task About_FromTheSettings_ShowsNameAndVersion()
        {
            FakeSettingsView settings = new FakeSettingsView();
            FakeAboutView about = new FakeAboutView();
            // The settings view and About view come from separate queues, one view each.
            var sp = Services(s => { Views<ISettingsView>(s, settings); Views<IAboutView>(s, about); });
            // Showing the settings view immediately presses About, so the About presenter runs
            // inside the settings view's Show.
            settings.OnShow = settings.ClickAbout;

            await sp.GetRequiredService<ISettingsPresenter>().RunAsync();

            Assert.Equal(1, about.Shown);
            Assert.Equal(("SimplePacking Tests", "1.0"), (about.AppName, about.Version));
        }

        [Fact]
        public async Task ProjectSettings_OfTheCurrentProject_AreShown_Applied_OrLeftOnCancel()
        {
            // ProductCodePosition 2 and WeightLength 5 are arbitrary values that the first view
            // must show unchanged.
            var project = new Project { Name = "Линия", IsWeightAndProductCodeFromBarcode = true, ProductCodePosition = 2, WeightLength = 5 };
            project.ProjectSettings.OperatorEnabled = true;
            project.ProjectSettings.BoxEnabled = true;
            project.ProjectSettings.BoxLabelWidth = 50;
            project.ProjectSettings.BoxLabelHeight = 40;
            // Only one size of the pallet label: no custom size.
            project.ProjectSettings.PalletLabelWidth = 60;
            FakeProjectSettingsView ok = new FakeProjectSettingsView(), cancel = new FakeProjectSettingsView();
            var sp = Services(s => Views<IProjectSettingsView>(s, ok, cancel));
            // The presenter reads and writes this project through the current project service, so
            // the assertions below check the same object.
            sp.GetRequiredService<ICurrentProjectService>().Project = project;

            ok.OnShow = () =>
            {
                Assert.Equal(("Линия", true, true, 2, 5), (ok.ProjectName, ok.OperatorSelection, ok.ParseBarcode, ok.ProductCodePosition, ok.WeightLength));
                // Both box sizes are set, so the custom box size is checked and its group and
                // width field are enabled.
                Assert.Equal((true, 50, 40, true, true), (ok.MySizeBoxLabel, ok.BoxLabelWidth, ok.BoxLabelHeight, ok.BoxGroupIsEnabled, ok.IsBoxMyWidthEnabled));
                // Only the pallet width is set and pallets are not enabled, so the test expects no
                // custom pallet size and the pallet controls disabled.
                Assert.Equal((false, false, false), (ok.MySizePalleteLabel, ok.PalleteGroupIsEnabled, ok.IsPalleteMyHeightEnabled));
                Assert.True(ok.ParceBarcodeGroupIsEnabled);

                ok.ProjectName = "Линия 2";
                ok.OperatorSelection = false;
                // Unchecking the custom box size disables its size fields; after OK the box width
                // and height are stored as null.
                ok.CheckBoxCustomSize(false);
                Assert.False(ok.IsBoxMyHeightEnabled);
                // Checking pallets maps to ContainerEnabled and enables the pallet group; checking
                // the custom pallet size then enables its width field.
                ok.CheckPallets(true);
                ok.CheckPalletCustomSize(true);
                Assert.True(ok.PalleteGroupIsEnabled && ok.IsPalleteMyWidthEnabled);
                ok.PalleteLabelWidth = 70;
                ok.PalleteLabelHeight = 80;
                // Portion label copies are saved as PortionRepeats.
                ok.PortionLabelCopies = 3;
                ok.WeightLength = 6;
                // Ok raises ApplySettings before CloseView, so the changes are written to the
                // project before the view closes.
                ok.Ok();
            };
            await sp.GetRequiredService<IProjectSettingsPresenter>().RunAsync();

            Assert.True(ok.Closed);
            Assert.Equal(("Линия 2", false, 3, 6), (project.Name, project.ProjectSettings.OperatorEnabled, project.ProjectSettings.PortionRepeats, project.WeightLength));
            Assert.Equal(((int?)null, (int?)null), (project.ProjectSettings.BoxLabelWidth, project.ProjectSettings.BoxLabelHeight));
            Assert.Equal((true, (int?)70, (int?)80), (project.ProjectSettings.ContainerEnabled, project.ProjectSettings.PalletLabelWidth, project.ProjectSettings.PalletLabelHeight));

            cancel.OnShow = () =>
            {
                Assert.Equal("Линия 2", cancel.ProjectName);
                cancel.ProjectName = "Другая";
                // Cancel raises only CloseView, so the renamed project name must not reach the
                // project.
                cancel.Cancel();
            };
            await sp.GetRequiredService<IProjectSettingsPresenter>().RunAsync();
            Assert.True(cancel.Closed);
            Assert.Equal("Линия 2", project.Name);
        }

        [Fact]
        public async Task LicenseManagement_AgainstTheLicensingServer_ShowsTheTranslatedRefusal()
        {
            using (var server = new RefusingLicenseServer())
            {
                FakeLicenseManagementView withoutLogin = new FakeLicenseManagementView(), refused = new FakeLicenseManagementView();
                // The licence service is pointed at the local refusing server through the
                // Servers:Licensing setting.
                var sp = Services(s => Views<ILicenseManagementView>(s, withoutLogin, refused), new Dictionary<string, string> { ["Servers:Licensing"] = server.BaseUrl });

                // No credentials are stored yet, so the presenter must report the
                // missing-credentials error without contacting the server.
                await sp.GetRequiredService<ILicenseManagementPresenter>().RunAsync();
                Assert.Equal(ErrorText("Error.CredsNotFoundError"), Assert.Single(withoutLogin.Errors).Message);
                Assert.Empty(server.Requests);

                // With credentials stored, the second run reaches the server, which refuses, and
                // the refusal is shown as the unauthorised message.
                await sp.GetRequiredService<ICredentialsService>().PutCredentialsAsync(new SpLicCreds { Login = "packer", Password = "secret" }, default);
                await sp.GetRequiredService<ILicenseManagementPresenter>().RunAsync();

                var error = Assert.Single(refused.Errors);
                Assert.Equal((ErrorText("Error.UnathorizedError"), "Ошибка", ErrorSeverity.Error), (error.Message, error.Title, error.Severity));
                // Exactly one request, the licence info fetch, is made before the refusal stops
                // the presenter.
                Assert.Equal(new[] { "GET /api/license/info" }, server.Requests);
                // Neither view is shown: the errors come through ShowError before any Show.
                Assert.Equal((0, 0), (withoutLogin.Shown, refused.Shown));
                Assert.False(refused.AddingAllowed);
            }
        }

        [Fact]
        public async Task LicenseManagement_BehindTheCheck_ListsRenamesAndAddsDevicesUnderTheLimitWithAValidCode()
        {
            // Two devices under a limit of three leave room for exactly one more; expiry two days
            // away is expected to be highlighted.
            var license = new LicenseBehindTheCheck
            {
                Info = new LicenseInfo
                {
                    DevicesLimit = 3,
                    ExpiresAt = DateTime.Now.AddDays(2),
                    Devices = new List<Device> { new Device { DeviceCode = "CODE-1", Name = "Линия 1" }, new Device { DeviceCode = "CODE-2", Name = "Линия 2" } },
                },
            };
            var view = new FakeLicenseManagementView();
            var add = new FakeAddDeviceView();
            // The fake licence service is registered as a singleton, so the presenter talks to
            // this object rather than a server.
            var sp = Services(s => { s.AddSingleton<ILicenseService>(license); Views<ILicenseManagementView>(s, view); Views<IAddDeviceView>(s, add); });
            // The code a device with this volume serial would show, so the add presenter should
            // accept it.
            string validCode = ValidDeviceCode("1234567890");

            view.OnShow = () =>
            {
                Assert.Equal(new[] { "Линия 1", "Линия 2" }, view.Devices.Select(d => d.Name));
                Assert.True(view.ExpiresAt.Highlight);
                // The test expects the limit highlighted while two of three devices are used, and
                // not highlighted once all three are.
                Assert.Equal((3, true), view.DevicesLimit);
                Assert.True(view.AddingAllowed);

                view.Rename("CODE-1", "Фасовка");
                // From here on renames fail, so the second rename must be reported and undone.
                license.RenameResult = Result.Fail(UnathorizedError.Instance);
                view.Rename("CODE-2", "Упаковка");
                // The first rename keeps its new name; the failed one writes back the old name, so
                // the view shows the name the server still has.
                Assert.Equal(new[] { ("CODE-1", "Фасовка"), ("CODE-2", "Линия 2") }, view.NamesSet);
                Assert.Equal(ErrorText("Error.UnathorizedError"), Assert.Single(view.Errors).Message);

                add.OnShow = () =>
                {
                    // With no name or code typed, adding is disabled.
                    Assert.False(add.AddEnabled);
                    add.TypeName("Линия 3");
                    // The valid code with its first character dropped and a 2 appended is not a
                    // valid code for any device here, so adding stays disabled.
                    add.TypeCode(validCode.Substring(1) + "2");
                    Assert.False(add.AddEnabled);
                    // The fake raises the event even though the button is disabled; the presenter
                    // must still register nothing.
                    add.ClickAdd();
                    Assert.Empty(license.Registered);
                    add.TypeCode(validCode);
                    Assert.True(add.AddEnabled);
                    // Expiry is moved ten days out before the successful add, so the relisting
                    // that follows must no longer highlight it.
                    license.Info.ExpiresAt = DateTime.Now.AddDays(10);
                    add.ClickAdd();
                };
                // Pressing Add opens the add view, whose OnShow then runs inside this view's Show.
                view.ClickAdd();
            };
            await sp.GetRequiredService<ILicenseManagementPresenter>().RunAsync();

            // The add view closes after a successful registration.
            Assert.True(add.Closed);
            Assert.Equal((validCode, "Линия 3"), (license.Registered.Single().DeviceCode, license.Registered.Single().Name));
            // Listed again after adding: the limit is reached and the expiry is far.
            Assert.Equal(3, view.Devices.Count);
            Assert.False(view.AddingAllowed);
            Assert.Equal((3, false), view.DevicesLimit);
            Assert.False(view.ExpiresAt.Highlight);
        }
    }
}
