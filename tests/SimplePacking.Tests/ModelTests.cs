/*
 * Integration tests for the model services, run through the same host the programs build, with all
 * files kept under one temporary folder per test. Services() composes the metrics, common, editor
 * and workplace registrations, starts the host and remembers it, so Dispose can stop every host
 * and then delete the folder. The small fakes stand in for parts the tests must control:
 * application data pointing at the folder, a settings monitor that records what it is told, and a
 * fixed device code. Local fake servers (a licence server that refuses everything and an OTLP
 * receiver) are reached through the in-memory configuration keys Servers:Licensing and
 * Servers:Metrics. Two hosts built in one test share the folder, so one host can see files written
 * by the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

using Common;

using LicenseServer;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using Newtonsoft.Json.Linq;

using OpenTelemetry.Metrics;

using OtlpReceiver;

using SimplePacking.Model.Common;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Credentials;
using SimplePacking.Model.Common.Services.DataPackage;
using SimplePacking.Model.Common.Services.ForProject;
using SimplePacking.Model.Common.Services.HonestSign;
using SimplePacking.Model.Common.Services.License;
using SimplePacking.Model.Common.Services.Metrics;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.Common.Services.Signing;
using SimplePacking.Model.Editor;
using SimplePacking.Model.Editor.Services.ForProject;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.ForProject;
using SimplePacking.Model.OperatorWorkplace.Services.Signing;
using SimplePacking.Model.Services.Credentials;
using SimplePacking.Model.Services.License;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>Application data of a test: everything under one temporary folder.</summary>
    sealed class TestApplicationData : IApplicationData
    {
        /// <summary>
        /// Every path the services derive comes from this directory, so the whole test footprint
        /// stays inside it.
        /// </summary>
        public TestApplicationData(string dir) { ApplicationDirectory = dir; }
        public string ApplicationDirectory { get; }
        /// <summary>
        /// Matches ModelTests.ConfigDir, which the tests use to inspect and tamper with the files
        /// the services write.
        /// </summary>
        public string ConfigDirectory => Path.Combine(ApplicationDirectory, "configs");
        public string LogFilePath => Path.Combine(ApplicationDirectory, "log.txt");
        /// <summary>
        /// A fixed version keeps the tests independent of the assembly being tested.
        /// </summary>
        public Version Version => new Version(1, 0);
        public string LicenseRtf => " ";
        public string CopyRight => "";
        public string Name => "SimplePacking Tests";
    }

    /// <summary>
    /// Keeps every settings object it is handed, in call order, so a test can check both how many
    /// notifications arrived and which instance was passed.
    /// </summary>
    sealed class RecordingSettingsMonitor<T> : ISettingsMonitor<T>
    {
        public List<T> Changes { get; } = new List<T>();
        public Task HandleSettingsChanged(T settings, CancellationToken ct) { Changes.Add(settings); return Task.CompletedTask; }
    }

    /// <summary>
    /// Always hands back the code given to the constructor, letting a test build a token for a
    /// known device.
    /// </summary>
    sealed class FixedDeviceCode : IDeviceCodeProvider
    {
        readonly string m_code;
        public FixedDeviceCode(string code) { m_code = code; }
        /// <summary>
        /// The method name is spelled as the interface requires.
        /// </summary>
        public Task<string> GetDevideCodeAsync(CancellationToken ct) => Task.FromResult(m_code);
    }

    public sealed class ModelTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance gives each test its own folder, since xUnit creates a new
        /// class instance for every test.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "sp-model-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every host built by Services() is kept here so Dispose can release it, even when a test
        /// fails part-way.
        /// </summary>
        readonly List<IHost> m_hosts = new List<IHost>();
        string ConfigDir => Path.Combine(m_dir, "configs");

        /// <summary>The services as the programs build them: a HostBuilder with AddSpMetrics, AddCommonModel, AddEditorModel, AddWorkplaceModel.</summary>
        IServiceProvider Services(Dictionary<string, string> config = null, Action<IServiceCollection> more = null)
        {
            // Each call builds an independent host; the configuration dictionary is optional and
            // becomes an empty in-memory source when null.
            var host = new HostBuilder()
                .ConfigureAppConfiguration(c => c.AddInMemoryCollection(config ?? new Dictionary<string, string>()))
                .ConfigureServices(services =>
                {
                    // Test application data and a font service rooted in the temporary folder are
                    // added after the model registrations.
                    services.AddSpMetrics()
                        .AddCommonModel()
                        .AddEditorModel()
                        .AddWorkplaceModel()
                        .AddSingleton<IApplicationData>(new TestApplicationData(m_dir))
                        .AddSingleton<Common.Fonts.IFontsService>(new Common.Fonts.FontsService(m_dir));
                    // Runs after the standard registrations, so a test can add a monitor or
                    // replace a service such as IDeviceCodeProvider.
                    more?.Invoke(services);
                })
                .Build();
            // Started as Program.Main starts it: the metrics provider listens from then on.
            host.Start();
            // Recorded before returning so the host is disposed even if the caller throws straight
            // away.
            m_hosts.Add(host);
            return host.Services;
        }

        public void Dispose()
        {
            // Hosts are disposed first, then the folder and everything the services wrote are
            // removed recursively; the existence check covers tests that never wrote a file.
            foreach (var host in m_hosts) host.Dispose();
            if (Directory.Exists(m_dir)) Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Base64url without padding, as JWT segments use: "a" encodes to "YQ==" and becomes "YQ";
        /// '+' and '/' are swapped for '-' and '_'.
        /// </summary>
        static string Base64Url(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>A JWT with the right issuer, audience and device claim, but no signature: the check must refuse it.</summary>
        static byte[] UnsignedToken(string deviceCode)
        {
            // Expiry is thirty days ahead, so the token is not expired; its header declares alg
            // none and the string ends with an empty signature segment after the last dot.
            long exp = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds();
            return Encoding.UTF8.GetBytes(Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." +
                Base64Url("{\"iss\":\"SimplePackingLicensing\",\"aud\":\"OfflineSigning\",\"exp\":" + exp + ",\"registered_devices\":\"" + deviceCode + "\"}") + ".");
        }

        [Fact]
        public async Task Settings_AreKeptAsJsonInTheConfigFolder_DefaultWhenMissing_AndMonitorsAreTold()
        {
            // Registered as a singleton, this monitor is the one the settings service notifies on
            // HonestSignSettings changes.
            var monitor = new RecordingSettingsMonitor<HonestSignSettings>();
            var settingsService = Services(more: s => s.AddSingleton<ISettingsMonitor<HonestSignSettings>>(monitor)).GetRequiredService<ISettingsService>();

            // With no file in the config folder, a read still succeeds and returns a default
            // object whose fields are null.
            var defaults = await settingsService.GetSettingsAsync<HonestSignSettings>();
            Assert.True(defaults.IsSuccess);
            Assert.Null(defaults.Value.OMSID);
            Assert.Null((await settingsService.GetSettingsAsync<SpbProjectSettings>()).Value.SpbFileName);

            var honestSign = new HonestSignSettings { OMSID = "oms-1", UseSandbox = true, ProductGroup = new HonestSignProductGroup("milk", 8, 20) };
            // Each put writes a JSON file named after the type, with no extension, which the next
            // assertions parse directly.
            await settingsService.PutSettingsAsync(honestSign);
            await settingsService.PutSettingsAsync(new SpbProjectSettings { SpbFileName = "line1.spb" });

            Assert.Equal("oms-1", (string)JObject.Parse(File.ReadAllText(Path.Combine(ConfigDir, nameof(HonestSignSettings))))["OMSID"]);
            Assert.Equal("line1.spb", (string)JObject.Parse(File.ReadAllText(Path.Combine(ConfigDir, nameof(SpbProjectSettings))))["SpbFileName"]);
            // Read back from disk; the product group is compared with a newly built instance, so
            // it must match by value.
            var read = (await settingsService.GetSettingsAsync<HonestSignSettings>()).Value;
            Assert.True(read.UseSandbox);
            Assert.Equal(new HonestSignProductGroup("milk", 8, 20), read.ProductGroup);
            Assert.Equal("line1.spb", (await settingsService.GetSettingsAsync<SpbProjectSettings>()).Value.SpbFileName);
            // Two puts happened, but only the HonestSignSettings type has a monitor, so exactly
            // one change is recorded and it is the very object passed to PutSettingsAsync.
            Assert.Same(honestSign, Assert.Single(monitor.Changes));

            // A file that is not JSON of the type is an error, not defaults.
            File.WriteAllText(Path.Combine(ConfigDir, nameof(SpbProjectSettings)), "{ broken");
            // After the file is overwritten with invalid JSON, the read fails instead of quietly
            // falling back to defaults.
            Assert.True((await settingsService.GetSettingsAsync<SpbProjectSettings>()).IsFailed);
        }

        [Fact]
        public async Task Credentials_AreStoredEncrypted_AndNoneStoredGivesCredsNotFound()
        {
            var credentials = Services().GetRequiredService<ICredentialsService>();

            // Before anything is stored, a read fails with CredsNotFoundError rather than
            // returning an empty object.
            Assert.True((await credentials.GetCredentialsAsync<SpLicCreds>(default)).HasError<CredsNotFoundError>());

            await credentials.PutCredentialsAsync(new SpLicCreds { Login = "packer", Password = "secret-7" }, default);
            await credentials.PutCredentialsAsync(new OzonCreds { ClientId = "ozon-id", ApiKey = "ozon-key" }, default);
            await credentials.PutCredentialsAsync(new WildberriesCreds { Token = "wb-token" }, default);

            // The raw file must contain neither the login nor the password in plain text.
            var stored = File.ReadAllText(Path.Combine(ConfigDir, nameof(SpLicCreds)));
            Assert.DoesNotContain("secret-7", stored);
            Assert.DoesNotContain("packer", stored);

            // Reading back decrypts each credential type from its own file, so three types stored
            // side by side do not overwrite one another.
            var spLic = (await credentials.GetCredentialsAsync<SpLicCreds>(default)).Value;
            Assert.Equal(("packer", "secret-7"), (spLic.Login, spLic.Password));
            var ozon = (await credentials.GetCredentialsAsync<OzonCreds>(default)).Value;
            Assert.Equal(("ozon-id", "ozon-key"), (ozon.ClientId, ozon.ApiKey));
            Assert.Equal("wb-token", (await credentials.GetCredentialsAsync<WildberriesCreds>(default)).Value.Token);
        }

        [Fact]
        public async Task SpbDemoPackage_IsReadBack_AndACorruptPackageIsADecodeError()
        {
            var sp = Services();
            // The demo package is built without licence server access, which is why this test
            // needs no server.
            var package = await sp.GetRequiredService<ISpbCreator>().CreateSbpDemoAsync(new Project { Name = "Demo line" }, default);
            Assert.True(package.IsSuccess);

            var dataPackageService = sp.GetRequiredService<IDataPackageService>();
            // The demo holds exactly one file: the legacy project XML, whose root element is
            // SimplePackingProject and which carries the project name.
            var files = await dataPackageService.ReadDataPackageAsync(package.Value, default);
            var projectFile = Assert.Single(files.Value);
            Assert.Equal(DataPackageWellKnownFiles.LegacyProjectFileName, projectFile.FileName);
            var root = XDocument.Load(new MemoryStream(projectFile.Data)).Root;
            Assert.Equal("SimplePackingProject", root.Name.LocalName);
            Assert.Contains("Demo line", root.ToString());

            // Keeping only the first half of the bytes damages the package; both this and plain
            // text must give DataPackageDecodeError, not an exception.
            var corrupt = package.Value.Take(package.Value.Length / 2).ToArray();
            Assert.True((await dataPackageService.ReadDataPackageAsync(corrupt, default)).HasError<DataPackageDecodeError>());
            Assert.True((await dataPackageService.ReadDataPackageAsync(Encoding.UTF8.GetBytes("not a package"), default)).HasError<DataPackageDecodeError>());
        }

        [Fact]
        public async Task SpbProjectLoading_RefusesABadToken_APackageWithoutToken_AndAMissingFile()
        {
            // This device's code: DeviceCodeProvider reads the Windows volume serial through WMI, which Mono lacks.
            const string deviceCode = "ABCDE-FGHJK-LMNPQ-RSTUV-WXYZ2";
            // The fixed code replaces the registered provider, so the unsigned token below names
            // the device this host reports.
            var sp = Services(more: s => s.AddSingleton<IDeviceCodeProvider>(new FixedDeviceCode(deviceCode)));
            var loader = sp.GetRequiredService<ISpbProjectLoaderService>();
            var dataPackageService = sp.GetRequiredService<IDataPackageService>();
            // The package files are written straight into the temporary folder, which no service
            // has created yet.
            Directory.CreateDirectory(m_dir);

            // The project XML is taken from a demo package so new packages can be built with or
            // without a token file.
            var projectXml = (await dataPackageService.ReadDataPackageAsync(
                (await sp.GetRequiredService<ISpbCreator>().CreateSbpDemoAsync(new Project { Name = "Line" }, default)).Value, default)).Value.Single();
            var badTokenFile = Path.Combine(m_dir, "bad-token.spb");
            // The package pairs the project with the unsigned token under the well-known token
            // file name.
            File.WriteAllBytes(badTokenFile, await dataPackageService.CreateDataPackageAsync(new[]
            {
                projectXml,
                new DataPackageFile(DataPackageWellKnownFiles.TokenFileName, string.Empty, UnsignedToken(deviceCode))
            }, default));
            var refused = await loader.LoadSpbProjectAsync(badTokenFile);
            // Loading must give exactly one error, a token validation error, for a token whose
            // claims fit but which has no signature.
            Assert.IsType<SigningTokenValidationError>(Assert.Single(refused.Errors));

            var demoFile = Path.Combine(m_dir, "demo.spb");
            // A package holding only the project file is refused with RequiredFileMissedError, and
            // that error names the token file.
            File.WriteAllBytes(demoFile, await dataPackageService.CreateDataPackageAsync(new[] { projectXml }, default));
            var missed = Assert.IsType<RequiredFileMissedError>(Assert.Single((await loader.LoadSpbProjectAsync(demoFile)).Errors));
            Assert.Equal(DataPackageWellKnownFiles.TokenFileName, missed.FileName);

            // A path with no file behind it gives SpbFileProjectNotFoundError instead of an I/O
            // exception.
            Assert.IsType<SpbFileProjectNotFoundError>(Assert.Single((await loader.LoadSpbProjectAsync(Path.Combine(m_dir, "none.spb"))).Errors));

            // The provider loads the file named in SpbProjectSettings the same way; none named is "not found".
            var provider = sp.GetRequiredService<ISpbProjectProviderService>();
            // With SpbProjectSettings still at defaults (no file name), the provider reports the
            // project as not found.
            Assert.IsType<SpbFileProjectNotFoundError>(Assert.Single((await provider.GetSpbProjectAsync()).Errors));
            // Once the settings name the bad-token file, the provider passes on the loader's
            // validation error unchanged.
            await sp.GetRequiredService<ISettingsService>().PutSettingsAsync(new SpbProjectSettings { SpbFileName = badTokenFile });
            Assert.IsType<SigningTokenValidationError>(Assert.Single((await provider.GetSpbProjectAsync()).Errors));
        }

        [Fact]
        public async Task LicenceService_IsRefusedByTheServer_AndTheTokenProviderPassesTheRefusalOn()
        {
            // The server records every request as "METHOD path?query", and its refusals must come
            // back as UnathorizedError.
            using (var server = new RefusingLicenseServer())
            {
                var sp = Services(new Dictionary<string, string> { ["Servers:Licensing"] = server.BaseUrl });
                var license = sp.GetRequiredService<ILicenseService>();

                // Without stored licence credentials the service fails with CredsNotFoundError
                // before any request is sent, as the empty request list confirms.
                Assert.True((await license.GetLicenseInfoAsync(default)).HasError<CredsNotFoundError>());
                Assert.Empty(server.Requests);

                await sp.GetRequiredService<ICredentialsService>().PutCredentialsAsync(new SpLicCreds { Login = "packer", Password = "secret" }, default);
                // After credentials are stored, every call reaches the server and is refused.
                Assert.True((await license.GetLicenseInfoAsync(default)).HasError<UnathorizedError>());
                Assert.True((await license.RegisterDeviceAsync(new Device { DeviceCode = "AAAAA", Name = "Линия 1" }, default)).HasError<UnathorizedError>());
                Assert.True((await license.RenameDeviceAsync("AAAAA", "Линия 2", default)).HasError<UnathorizedError>());
                Assert.True((await license.GetSigningTokenAsync(default)).HasError<UnathorizedError>());
                // Requests arrive in call order, and the device name travels in the query
                // percent-encoded as UTF-8.
                Assert.Equal(new[] { "GET /api/license/info", "POST /api/license/register?DeviceCode=AAAAA&Name=%D0%9B%D0%B8%D0%BD%D0%B8%D1%8F%201",
                    "POST /api/license/rename?DeviceCode=AAAAA&Name=%D0%9B%D0%B8%D0%BD%D0%B8%D1%8F%202", "GET /api/token" }, server.Requests);

                // A refusal is passed on even when a token is cached, and a package with a token can't be made.
                await sp.GetRequiredService<SimplePacking.Model.Common.Services.Config.IConfigFileProvider>().SaveConfigAsync("token.dat", new byte[] { 1 }, default);
                // The cached token.dat does not hide the refusal: the provider still returns
                // UnathorizedError, and CreateSbpAsync fails the same way.
                Assert.True((await sp.GetRequiredService<ISigningTokenProviderService>().GetSigningTokenAsync(default)).HasError<UnathorizedError>());
                Assert.True((await sp.GetRequiredService<ISpbCreator>().CreateSbpAsync(new Project(), default)).HasError<UnathorizedError>());
            }

            // Unreachable server: the cached token.dat is used, and without it there is no token.
            int closedPort;
            // The port of a server that has already been disposed, so the second host points at an
            // address with no listener from this test.
            using (var probe = new RefusingLicenseServer()) closedPort = probe.Port;
            // This second host shares the temporary folder and so starts with the token.dat the
            // first host cached.
            var offline = Services(new Dictionary<string, string> { ["Servers:Licensing"] = "http://127.0.0.1:" + closedPort });
            await offline.GetRequiredService<ICredentialsService>().PutCredentialsAsync(new SpLicCreds { Login = "packer", Password = "secret" }, default);
            var tokenProvider = offline.GetRequiredService<ISigningTokenProviderService>();
            var configFiles = offline.GetRequiredService<SimplePacking.Model.Common.Services.Config.IConfigFileProvider>();
            // An unreachable server yields LicenseServerUnavailableError, which is distinct from a
            // refusal.
            Assert.True((await offline.GetRequiredService<ILicenseService>().GetSigningTokenAsync(default)).HasError<LicenseServerUnavailableError>());
            // Removing the token cached by the first host leaves the provider with neither a
            // server nor a cache; File.Delete does not throw if the file is gone.
            File.Delete(Path.Combine(ConfigDir, "token.dat"));
            Assert.True((await tokenProvider.GetSigningTokenAsync(default)).HasError<SigningTokenNotFoundError>());
            // With a cached token and no server, the provider returns the cached bytes exactly as
            // saved.
            await configFiles.SaveConfigAsync("token.dat", new byte[] { 7, 8 }, default);
            Assert.Equal(new byte[] { 7, 8 }, (await tokenProvider.GetSigningTokenAsync(default)).Value);
        }

        [Fact]
        public async Task SavingAProject_WritesTheFile_AndItsFeatureMetricsReachTheMetricsServer()
        {
            // Every export sent to the receiver is captured, and WaitForExportAsync waits for the
            // next one.
            using (var receiver = new OtlpHttpReceiver())
            {
                // Metrics are sent to the receiver, and the licence login stored next becomes a
                // value that later appears in the exported body.
                var sp = Services(new Dictionary<string, string> { ["Servers:Metrics"] = receiver.BaseUrl });
                await sp.GetRequiredService<ICredentialsService>().PutCredentialsAsync(new SpLicCreds { Login = "client-42" }, default);
                var project = new Project { Name = "Saved line" };
                // One row in the logs table turns on the marking-log feature; enabling boxes turns
                // on the box-marking feature, while pallets stay off and must be absent from the
                // export.
                var markingLog = project.DataSet.Tables[Project.LogsTableName];
                var logColumn = markingLog.NewRow();
                logColumn["Header"] = "Вес";
                markingLog.Rows.Add(logColumn);
                project.ProjectSettings.BoxEnabled = true;
                var fileName = Path.Combine(m_dir, "saved.sppa");
                Directory.CreateDirectory(m_dir);

                // Saving writes a zip archive whose project.xml entry holds the project name, and
                // it records feature metrics for the project.
                await sp.GetRequiredService<IProjectSavingService>().SaveProjectToFileAsync(project, fileName, default);

                using (var zip = ZipFile.OpenRead(fileName))
                using (var reader = new StreamReader(zip.GetEntry("project.xml").Open()))
                    Assert.Contains("Saved line", reader.ReadToEnd());

                // Flushing pushes the recorded metrics out at once instead of waiting for the
                // periodic export; 10000 is the timeout in milliseconds, and true means the flush
                // completed.
                Assert.True(sp.GetRequiredService<MeterProvider>().ForceFlush(10000));
                var export = await receiver.WaitForExportAsync(TimeSpan.FromSeconds(10));
                Assert.NotNull(export);
                Assert.Equal("POST /api/v1/otlp/v1/metrics", export.Method + " " + export.Path);
                Assert.Equal("application/x-protobuf", export.Headers["Content-Type"]);
                // The body is protobuf, but string fields are stored as raw UTF-8 bytes, so metric
                // names and the login can be found by plain text search.
                var body = Encoding.UTF8.GetString(export.Body);
                Assert.Contains("sp.feature_project_marking_log_using", body);
                Assert.Contains("sp.feature_project_setting_marking_boxes", body);
                Assert.Contains("client-42", body);
                Assert.DoesNotContain("sp.feature_project_setting_marking_pallets", body);
            }
        }

        [Fact]
        public async Task ProjectSettings_AreCopiedToAndFromTheCurrentProject_AndHonestSignListsGroupsAndCertificates()
        {
            var sp = Services();
            // The settings service works on whatever project is current, so the project is
            // assigned before the service is used.
            var project = new Project { Name = "Line", ProductCodePosition = 2, WeightLength = 5 };
            sp.GetRequiredService<ICurrentProjectService>().Project = project;
            var projectSettingsService = sp.GetRequiredService<IProjectSettingsService>();

            var settings = await projectSettingsService.GetProjectSettingsAsync(default);
            Assert.Equal(("Line", 2, 5), (settings.ProjectName, settings.ProductCodePosition, settings.WeightLength));
            // ProjectSettings is returned as the project's own instance, not a copy.
            Assert.Same(project.ProjectSettings, settings.ProjectSettings);

            var changed = new CommonProjectSettings
            {
                ProjectName = "Line 2", ParceBarcode = true, ProductCodePosition = 1, ProductCodeLength = 6,
                WeightPosition = 7, WeightLength = 4, DigitCountAfterComa = 3,
                ProjectSettings = new ProjectSettings { BoxEnabled = true, BoxRepeats = 2, ContainerEnabled = true, PortionRepeats = 3 }
            };
            // Setting copies every field back onto the current project: ParceBarcode maps to
            // IsWeightAndProductCodeFromBarcode and DigitCountAfterComa to NumberOfDecimalPlaces.
            await projectSettingsService.SetProjectSettingsAsync(changed, default);
            Assert.Equal(("Line 2", true, 1, 6, 7, 4, 3), (project.Name, project.IsWeightAndProductCodeFromBarcode, project.ProductCodePosition,
                project.ProductCodeLength, project.WeightPosition, project.WeightLength, project.NumberOfDecimalPlaces));
            Assert.Equal((true, 2, true, 3), (project.ProjectSettings.BoxEnabled, project.ProjectSettings.BoxRepeats,
                project.ProjectSettings.ContainerEnabled, project.ProjectSettings.PortionRepeats));

            var honestSign = sp.GetRequiredService<IHonestSignService>();
            var groups = await honestSign.GetProductGroupsAsync(default);
            // The product group list has exactly ten entries, and the group used in the settings
            // test is one of them.
            Assert.Equal(10, groups.Length);
            Assert.Contains(new HonestSignProductGroup("milk", 8, 20), groups);

            // Only the public part is loaded; listing the certificate needs no private key.
            var certificate = new X509Certificate2(Convert.FromBase64String(TestCertificate));
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                // The certificate is put into the current user's personal store, where the
                // HonestSign service looks for certificates.
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
            try
            {
                var listed = await honestSign.GetCertificatesAsync(default);
                // Other certificates may already be in the store, so the match is made by
                // thumbprint and must occur exactly once.
                var ours = Assert.Single(listed, c => c.Thumprint == certificate.Thumbprint);
                Assert.Equal("CN=SimplePacking test certificate", ours.Subject);
                // The list must come sorted by NotAfter in ascending order.
                Assert.Equal(listed.OrderBy(c => c.NotAfter).Select(c => c.Thumprint), listed.Select(c => c.Thumprint));
            }
            finally
            {
                // Removal sits in finally so the user's store goes back to its earlier state even
                // when an assertion fails.
                using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(certificate);
                }
            }
        }

        /// <summary>Self-signed certificate (public part) made for these tests.</summary>
        const string TestCertificate = "MIICLjCCAZegAwIBAgIULKY3Kv91ntLP9F8dFSCLSh2KnN4wDQYJKoZIhvcNAQELBQAwKTEnMCUGA1UEAwweU2ltcGxlUGFja2luZyB0ZXN0IGNlcnRpZmljYXRlMB4XDTI2MTIxNDE3MzkyNVoXDTM2MTIxMTE3MzkyNVowKTEnMCUGA1UEAwweU2ltcGxlUGFja2luZyB0ZXN0IGNlcnRpZmljYXRlMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCbFU8X0BJ8s8+wVmk0JIOkqzJaLcIPjBoFxUs5MDrtaJnrDrs3+JCBYuWY2xAxogxGONw+Gq3xmVkwbiipUUIMRz2NrP8OFt8AHD5a+JTUvrlVWROrCBx2VEOOg1dZ3eaN4DLLy1HnT9rYdAQrsjShRGAPKxvS4BDdDz+uckj2IQIDAQABo1MwUTAdBgNVHQ4EFgQU9wxpQux4Ve3l8zHBGym6QySXe3MwHwYDVR0jBBgwFoAU9wxpQux4Ve3l8zHBGym6QySXe3MwDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQB+lnI55klLVTITslZXv/mVBtPrTl3Ino++o6VC5vkCyAVI0rBYA7m3M+pn1Q/kb51ZA7L72LrbGh4bAK++6t0PjDEey+ms3tS3BaSV+G5+p622qm3x3Yv0+Da2SKOXOAiB3Uo1koODuhZaNWN7Vs1yu1D8BsNE55Ugkhq4tsnwkw==";
    }
}
