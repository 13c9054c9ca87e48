using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Common;
using Common.Formula;
using Common.Label;
using Common.Labels.BarcodeLabels;
using DevExpress.XtraEditors;
using HonestSign;
using HonestSign.Controls;
using HonestSign.Models;
using HonestSign.Models.Attributes.UtilisationReports;
using HonestSignServer;
using Newtonsoft.Json.Linq;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>
    /// An RSA certificate with its private key in the current user's store for the run
    /// (under Mono the key lies in a key container named after the certificate's hash, as its X509Store looks for it).
    /// </summary>
    public sealed class HonestSignCertificate : IDisposable
    {
        /// <summary>
        /// The certificate read back from its DER encoding alone, so this instance carries no key;
        /// tests hand its SerialNumber to the client settings, and Dispose removes the stored copy
        /// by its Thumbprint.
        /// </summary>
        public X509Certificate2 Certificate { get; private set; }

        /// <summary>
        /// The persisted CSP key for the current attempt; Dispose clears it, and the constructor
        /// calls Dispose between attempts so each failed pair's container goes before the next is
        /// made.
        /// </summary>
        RSACryptoServiceProvider m_key;

        /// <summary>
        /// Create runs first on every pass and ends the loop on success. Trace for repeated
        /// failure: attempts 1 to 4 each fail and are disposed, and attempt 5 fails with attempt
        /// &lt; 5 false, so the loop ends without Dispose and the fifth pair stays as Certificate.
        /// </summary>
        public HonestSignCertificate()
        {
            // Mono's store now and then gives a certificate just added back without its key (a few in a hundred
            // here): that one is taken out again and a new pair made.
            for (int attempt = 1; !Create() && attempt < 5; attempt++)
                Dispose();
        }

        /// <summary>
        /// Generates a 2048-bit pair, self-signs a certificate whose issuer and subject are the
        /// same name, imports the private key into a persisted CSP container and adds the
        /// certificate to CurrentUser\My. It then reads the store again to report whether the added
        /// certificate comes back with a key.
        /// </summary>
        bool Create()
        {
            var generator = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            generator.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), 2048));
            var keys = generator.GenerateKeyPair();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=Тестовый участник оборота, O=SimplePacking tests");
            var builder = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            // The serial is the current UTC tick count, so fixtures made at different ticks get
            // different serials; both the check below and the client settings find the certificate
            // by this serial.
            builder.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            builder.SetIssuerDN(name);
            builder.SetSubjectDN(name);
            // Starting the validity a day back means the certificate is already inside its period
            // when the store and the client first use it.
            builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            builder.SetNotAfter(DateTime.UtcNow.AddDays(30));
            builder.SetPublicKey(keys.Public);
            var certificate = builder.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", keys.Private));

            var key = (Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)keys.Private;
            // Each of the 32 hash bytes is written as two uppercase hex digits ("X2", for example
            // 0x0A gives "0A"), so the container name has 64 characters.
            var hash = SHA256.Create().ComputeHash(certificate.GetTbsCertificate());
            m_key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = string.Concat(hash.Select(x => x.ToString("X2"))) });
            // RSAParameters needs fixed sizes for a 2048-bit key: 256 bytes for D and 128 bytes
            // each for P, Q, DP, DQ and InverseQ. ToByteArrayUnsigned drops leading zero bytes, so
            // Pad puts them back.
            m_key.ImportParameters(new RSAParameters
            {
                Modulus = key.Modulus.ToByteArrayUnsigned(),
                Exponent = key.PublicExponent.ToByteArrayUnsigned(),
                D = Pad(key.Exponent, 256),
                P = Pad(key.P, 128),
                Q = Pad(key.Q, 128),
                DP = Pad(key.DP, 128),
                DQ = Pad(key.DQ, 128),
                InverseQ = Pad(key.QInv, 128),
            });
            // Keeps the key in its container beyond this object's life, so the store can link it
            // to the certificate. Dispose turns this off before Clear so that the container is
            // deleted.
            m_key.PersistKeyInCsp = true;

            // Because this instance is built from bytes only, its HasPrivateKey says nothing; only
            // the copy read back from the store shows whether the key was linked.
            Certificate = new X509Certificate2(certificate.GetEncoded());
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(Certificate);
            store.Close();
            // A fresh read-only store returns the certificate as the store itself holds it, not
            // the instance that was just added.
            store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            var stored = store.Certificates.Find(X509FindType.FindBySerialNumber, Certificate.SerialNumber, false);
            store.Close();
            // Success needs exactly one match that has a key; no match, duplicate matches or a
            // keyless copy all make the constructor try again.
            return stored.Count == 1 && stored[0].HasPrivateKey;
        }

        /// <summary>
        /// Left-pads with zero bytes up to length and returns longer or equal arrays unchanged; for
        /// example, a 127-byte value padded to 128 gets one 0x00 in front.
        /// </summary>
        static byte[] Pad(Org.BouncyCastle.Math.BigInteger value, int length)
        {
            var bytes = value.ToByteArrayUnsigned();
            return bytes.Length >= length ? bytes : new byte[length - bytes.Length].Concat(bytes).ToArray();
        }

        /// <summary>
        /// Used both at the end of the fixture and between failed attempts: it deletes the key
        /// container and removes every store entry with this certificate's thumbprint.
        /// </summary>
        public void Dispose()
        {
            m_key.PersistKeyInCsp = false;
            m_key.Clear();
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            foreach (var stored in store.Certificates.Find(X509FindType.FindByThumbprint, Certificate.Thumbprint, false))
                store.Remove(stored);
            store.Close();
        }
    }

    /// <summary>
    /// The marking-code service client (HonestSign), its pages and the PDF code reader, against the service stand-in
    /// on 127.0.0.1; the pages start behind the licence check with a project attached, as FluentMainForm attaches them.
    /// In the collection of the formula tests, as the labels are read through the shared CRPTGET resolver.
    /// </summary>
    [Collection("Formula functions")]
    public class HonestSignTests : IDisposable, IClassFixture<HonestSignCertificate>
    {
        /// <summary>
        /// The GTIN used for ordering codes; the order test expects every code issued for it to
        /// begin with "01" + Gtin + "21".
        /// </summary>
        const string Gtin = "04600000000017";

        readonly HonestSignCertificate m_certificate;
        readonly MarkingServer m_server = new MarkingServer();
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no dashes) keeps each test's database and exported
        /// files apart; Dispose deletes the folder.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "sp-honestsign-" + Guid.NewGuid().ToString("N"));
        readonly HonestSign.HonestSign m_honestSign;

        /// <summary>
        /// The static server addresses are set before the client is built. The settings are saved,
        /// so any client, collector or collection opened later on DatabasePath reads the same OMS
        /// id, connection, certificate and product group. The "milk" group must exist in
        /// ProductGroupItems, or First throws.
        /// </summary>
        public HonestSignTests(HonestSignCertificate certificate)
        {
            m_certificate = certificate;
            Directory.CreateDirectory(m_folder);
            HonestSign.HonestSign.ServerProduct = m_server.Address;
            HonestSign.HonestSign.ServerProductSuz = m_server.Address;

            m_honestSign = new HonestSign.HonestSign(DatabasePath);
            m_honestSign.Settings.OMSId = m_server.OmsId;
            m_honestSign.Settings.ConnIdentifier = "connection-1";
            // The client finds its certificate by serial number; the authentication test swaps in
            // a serial that no store entry has.
            m_honestSign.Settings.Certificate = m_certificate.Certificate.SerialNumber;
            m_honestSign.Settings.ProductGroup = m_honestSign.ProductGroupItems.First(x => x.ApiName == "milk");
            m_honestSign.SaveSettings();
        }

        /// <summary>
        /// The one database file that HonestSign, AggregationDataCollector and
        /// UtilisationReportForDBCollection are opened on; opening a new instance on it is how the
        /// tests check what was persisted.
        /// </summary>
        string DatabasePath => Path.Combine(m_folder, "honestsign.dat");

        public void Dispose()
        {
            m_server.Dispose();
            Directory.Delete(m_folder, true);
        }

        /// <summary>Orders codes for the GTIN and takes them from the order, as the codes a project loads.</summary>
        List<string> IssueCodes(int count)
        {
            // Task.Run starts the async calls with no synchronization context, so their
            // continuations run on pool threads and don't wait on a context the Ui harness may
            // have installed; Result blocks until the order exists.
            var order = Task.Run(() => m_honestSign.CreateOrderForMCAsync(new MarkingCodesOrderReques
            {
                productGroup = "milk",
                products = new List<OrderProduct> { new OrderProduct { gtin = Gtin, quantity = count, cisType = "UNIT", serialNumberType = "OPERATOR", templateId = 20 } },
            })).Result;
            // Takes exactly count codes for the Gtin from the order just created; the order test
            // shows that asking for more than the buffer still holds throws.
            return Task.Run(() => m_honestSign.GetMCFromOrderAsync(order.OrderId, count, Gtin)).Result.Codes;
        }

        /// <summary>A project with one product type and products whose marking codes are loaded (SPHonestSignCodesField).</summary>
        static Project MakeProject(params (string name, string gtin, IEnumerable<string> codes)[] products)
        {
            var project = new Project();
            var data = project.DataSet;
            // One product type for every product; its Id is read back below for each product row.
            var type = data.Tables["ProductTypes"].Rows.Add(null, "Молочная продукция");
            // SPHonestSignCodesField holds the batch number that links a product to its rows in
            // HonestSignCodes.
            data.Tables["Products"].Columns.Add("GTIN", typeof(string));
            data.Tables["Products"].Columns.Add("SPHonestSignCodesField", typeof(int));
            // Batches are numbered from 1 in argument order: with two products, the first
            // product's codes are batch 1 and the second's are batch 2, which is why CRPTGET(1, 0)
            // names the first product's first code.
            int batch = 0;
            foreach (var product in products)
            {
                batch++;
                var row = data.Tables["Products"].NewRow();
                row["Name"] = product.name;
                row["IdProductType"] = type["Id"];
                row["GTIN"] = product.gtin;
                row["SPHonestSignCodesField"] = batch;
                data.Tables["Products"].Rows.Add(row);
                foreach (var code in product.codes)
                    data.Tables["HonestSignCodes"].Rows.Add(batch, code);
            }
            return project;
        }

        /// <summary>Shows the page and starts it as FluentMainForm does: service and project attached, then Initialize.</summary>
        Ui Open(IHonestSignControl page, Project project)
        {
            // Closing is set to Deinitialize, so disposing the Ui deinitializes the page while its
            // form still exists.
            var ui = new Ui((Control)page) { Closing = page.Deinitialize };
            page.AttachHonestSign(m_honestSign);
            page.AttachProject(project);
            // The service and the project must be attached before Initialize, which reads them;
            // the Pump that follows waits until the page's loading work is done and no wait cursor
            // shows.
            page.Initialize();
            ui.Pump();
            return ui;
        }

        // ---- 1. Authentication ----

        [Fact]
        public async Task SignInWithTheSignedChallengeKeepsTheTokenUntilItIsTenHoursOld()
        {
            // No token has been stored yet, so this first call makes the client sign in once with
            // the certificate.
            await m_honestSign.GetAllOrderForMCAsync();

            Assert.Equal(1, m_server.TokensIssued);
            var token = m_honestSign.Settings.Token;
            Assert.False(string.IsNullOrEmpty(token));

            // a restart reads the token from the database and uses it
            var restarted = new HonestSign.HonestSign(DatabasePath);
            await restarted.GetAllOrderForMCAsync();
            Assert.Equal(1, m_server.TokensIssued);
            Assert.Equal(token, restarted.Settings.Token);

            // A creation time exactly ten hours back already counts as stale, so the next call
            // signs in a second time and gets a new token.
            restarted.Settings.TokenCreateDateTime = DateTime.Now.AddHours(-10);
            await restarted.GetAllOrderForMCAsync();
            Assert.Equal(2, m_server.TokensIssued);
            Assert.NotEqual(token, restarted.Settings.Token);
            // A third client reading the database sees the new token, so the renewed token was
            // saved and not only kept in memory.
            Assert.Equal(restarted.Settings.Token, new HonestSign.HonestSign(DatabasePath).Settings.Token);
        }

        [Fact]
        public async Task ACertificateSerialNotInTheStoreGivesCertificateNotFound()
        {
            // A serial that no entry in the store has; the error comes before any sign-in request,
            // as TokensIssued stays 0.
            m_honestSign.Settings.Certificate = "0BADC0DE";

            var error = await Assert.ThrowsAnyAsync<Exception>(() => m_honestSign.GetAllOrderForMCAsync());

            Assert.Equal("Сертификат не найден!", error.Message);
            Assert.Equal(0, m_server.TokensIssued);
        }

        [Fact]
        public async Task MissingConnectionIdOrOmsIdGivesTheSettingsMessageAndNoToken()
        {
            // An empty connection id is refused before any request is sent.
            m_honestSign.Settings.ConnIdentifier = "";
            var noConnection = await Assert.ThrowsAnyAsync<Exception>(() => m_honestSign.GetAllOrderForMCAsync());
            Assert.Equal("Укажите идентификатор соединения в настройках", noConnection.Message);

            // A whitespace-only OMS id counts as missing. The connection id is still empty here,
            // yet the status call reports the OMS id.
            m_honestSign.Settings.OMSId = " ";
            var noOms = await Assert.ThrowsAnyAsync<Exception>(() => m_honestSign.GetStatusOfReportAsync("r"));
            Assert.Equal("Укажите OmsID в настройках", noOms.Message);
            Assert.Equal(0, m_server.TokensIssued);
        }

        /// <summary>CRPTGET answered from the project's tables of codes, as the operator program's resolver does.</summary>
        sealed class ProjectCodes : ICRPTResolver
        {
            readonly Project m_project;

            public ProjectCodes(Project project)
            {
                m_project = project;
            }

            /// <summary>
            /// Filters the HonestSignCodes rows by HonestSignId (the batch) and returns the
            /// number-th code, counting from zero in table order; for example, CRPTGET(1, 2) gives
            /// the third code of batch 1. A number past the batch's end makes ElementAt throw.
            /// </summary>
            public string GetCode(int id, int number)
            {
                return m_project.DataSet.Tables["HonestSignCodes"].Rows.Cast<DataRow>().Where(x => (int)x["HonestSignId"] == id).Select(x => (string)x["Code"]).ElementAt(number);
            }
        }

        /// <summary>A label with one Data Matrix barcode: a marking code by its formula, or the aggregation code of a box or pallet.</summary>
        static LabelTemplate2024 Label(string formula, bool aggregation = false)
        {
            // The name tells box labels from portion labels. A formula in single quotes is literal
            // text, while a CRPTGET formula is resolved through the resolver set in Printer.
            var label = new LabelTemplate2024 { Name = aggregation ? "label_box" : "label_portion" };
            label.Items.Add(new DataMatrixBarcodeLabel { Formula = formula, IsUsedForAggregation = aggregation });
            return label;
        }

        /// <summary>The product becomes the selected one with its СчетчикЧЗ counter; Print counts a label and hands it to the collector.</summary>
        static Action<int> Printer(Project project, DataRow product, AggregationDataCollector collector)
        {
            // The collector takes a label only for the selected product with a counter named
            // СчетчикЧЗ; the counter test shows that a counter with any other name makes it take
            // nothing.
            project.SelectedProduct = product;
            var counter = new Counter { Name = "СчетчикЧЗ" };
            // Replaces whatever counters the product had with this single one.
            project.RuntimeProductCounters[(int)product["Id"]] = new List<Counter> { counter };
            collector.AttachProject(project);
            // The resolver is process-wide state in Functions, which is why the class shares the
            // formula tests' collection and does not run alongside them.
            Functions.SetCRPTResolver(new ProjectCodes(project));
            return number =>
            {
                // The counter goes up before the label is added, and the stored SequenceNumber
                // follows it: prints of 0, 1, 2, a cancelled portion, then 2 and 3 give counter
                // values 1, 2, 3, 4, 5, and the kept portions are numbered 1, 2, 4, 5.
                counter.Value++;
                collector.AddIfFound(Label(string.Format("CRPTGET({0}, {1})", product["SPHonestSignCodesField"], number)));
            };
        }

        // ---- 2. Aggregation ----

        [Fact]
        public void PrintedLabelsAreAggregatedIntoBoxesAndPalletsAndTheReportIsSentStoredAndItsStatusRefreshed()
        {
            var codes = IssueCodes(4);
            var project = MakeProject(("Молоко 3,2%", Gtin, codes));
            var collector = m_honestSign.AggregationDataCollector;
            var print = Printer(project, project.DataSet.Tables["Products"].Rows[0], collector);

            print(0);
            print(1);
            print(2);
            // Drops the last portion (codes[2], sequence number 3), so that code can be printed
            // again below.
            collector.CancelPortion();
            collector.CloseBox(Label("'(00)046000000000000017'", true));
            // Reopens the box just closed, so the reprint of codes[2] joins it instead of starting
            // a new box.
            collector.CancelCloseBox();
            print(2);
            collector.CloseBox(Label("'(00)046000000000000017'", true));
            // With the first box closed, this print starts a second box on the same open pallet.
            print(3);
            collector.CloseBox(Label("'(00)046000000000000024'", true));
            collector.ClosePallet(Label("'(00)146000000000000014'", true));
            // The pallet is closed, reopened and closed again; the single pallet found later shows
            // the cancel leaves no extra pallet behind.
            collector.CancelClosePallet();
            collector.ClosePallet(Label("'(00)146000000000000014'", true));
            // A label whose literal text is a code already in the closed pallet; afterwards there
            // is still a single pallet with only the four original portions.
            collector.AddIfFound(Label("'" + codes[0] + "'"));

            // Read through a new collector on the same database, so these asserts check what was
            // persisted, not memory.
            var pallet = Assert.Single(new AggregationDataCollector(DatabasePath).Pallets);
            Assert.True(pallet.IsClosed);
            Assert.Equal("(00)146000000000000014", pallet.TPIC);
            Assert.Equal(new[] { "(00)046000000000000017", "(00)046000000000000024" }, pallet.AggregationBoxes.Select(x => x.TPIC));
            Assert.All(pallet.AggregationBoxes, x => Assert.True(x.IsClosed));
            var portions = pallet.AggregationBoxes.SelectMany(x => x.AggregationPortions).ToList();
            Assert.Equal(codes, portions.Select(x => x.TP));
            Assert.Equal(new[] { 1, 2, 4, 5 }, portions.Select(x => x.SequenceNumber));
            Assert.All(portions, x => Assert.Equal(Gtin, x.GTIN));
            Assert.All(portions, x => Assert.Equal("Молоко 3,2%", x.Name));

            // The report page sends every closed pallet that is not yet in a report.
            using (var ui = Open(new AggregationReportsControl(), project))
            {
                ui.Find<TextEdit>("textEdit_Inn").Text = "7700000001";
                ui.Click("simpleButton_Send");

                Assert.Empty(ui.Messages);
                var report = Assert.Single(m_honestSign.LoadAggregationReports());
                Assert.Equal("SENT", report.Status.ApiName);
                var sent = m_server.FindReport(report.ReportId);
                Assert.Equal("7700000001", (string)sent["participantId"]);
                Assert.Equal("milk", (string)sent["productGroup"]);
                // The units are the two boxes followed by the pallet. Each box lists its codes as
                // sntins, and the pallet lists its boxes' serial numbers.
                var units = sent["aggregationUnits"].ToList();
                Assert.Equal(new[] { "(00)046000000000000017", "(00)046000000000000024", "(00)146000000000000014" }, units.Select(x => (string)x["unitSerialNumber"]));
                Assert.Equal(codes.Take(3), units[0]["sntins"].Values<string>());
                Assert.Equal(3, (int)units[0]["aggregatedItemsCount"]);
                Assert.Equal(new[] { "(00)046000000000000017", "(00)046000000000000024" }, units[2]["sntins"].Values<string>());
                Assert.Equal(1, ui.Find<DataGridView>("gridControl").Rows.Count);

                // Update Status acts on the selected grid row, so the single report row is
                // selected first.
                SelectRow(ui, 0);
                ui.Click("simpleButton_UpdateStatus");
                Assert.Equal("SUCCESS", Assert.Single(m_honestSign.LoadAggregationReports()).Status.ApiName);

                // a pallet goes into one report only
                ui.Click("simpleButton_Send", () => ui.Messages.Count == 1);
                Assert.Equal("Нет закрытых паллет для отчета", ui.Messages[0]);
                Assert.Single(m_honestSign.LoadAggregationReports());
            }
        }

        [Fact]
        public void ACodeWithAWeightIdentifierIsAggregatedAsAWeighedPortion()
        {
            var project = MakeProject(("Сыр", Gtin, new[] { "0104600000000017215abcde\u001D3103000500" }));
            var collector = m_honestSign.AggregationDataCollector;

            // Printer returns the print action, which is called at once for the batch's only code
            // (number 0).
            Printer(project, project.DataSet.Tables["Products"].Rows[0], collector)(0);

            // No box or pallet was closed, so the first print itself opened the pallet and the box
            // this portion is in.
            Assert.True(collector.Pallets.Last().AggregationBoxes.Last().AggregationPortions.Single().IsWeight);
        }

        [Fact]
        public void AReportAddedAgainUnderItsReportIdReplacesTheStoredOne()
        {
            // The two records differ in Id but share ReportId; reading back gives one item with
            // CodesCount 2, so the later add replaces the earlier one.
            var reports = new UtilisationReportForDBCollection(DatabasePath);
            reports.Add(new UtilisationReportForDB { Id = Guid.NewGuid(), ReportId = "report-1", CodesCount = 1 });
            reports.Add(new UtilisationReportForDB { Id = Guid.NewGuid(), ReportId = "report-1", CodesCount = 2 });

            Assert.Equal(2, Assert.Single(new UtilisationReportForDBCollection(DatabasePath).Items).CodesCount);
        }

        [Fact]
        public void AggregationNeedsTheSelectedProductsChzCounterAndAReportNeedsClosedBoxes()
        {
            var codes = IssueCodes(2);
            var project = MakeProject(("Молоко 3,2%", Gtin, codes));
            var collector = m_honestSign.AggregationDataCollector;
            var product = project.DataSet.Tables["Products"].Rows[0];
            Printer(project, product, collector);

            // The product's counter is renamed, so the following label is ignored and no pallet is
            // started.
            project.RuntimeProductCounters[(int)product["Id"]] = new List<Counter> { new Counter { Name = "Счетчик" } };
            collector.AddIfFound(Label("CRPTGET(1, 0)"));
            Assert.Empty(collector.Pallets);

            // A second Printer call restores the СчетчикЧЗ counter so that printing is counted
            // again.
            var print = Printer(project, product, collector);
            print(0);
            // The pallet is closed while its only box is still open, which is the state the report
            // page must refuse.
            collector.ClosePallet(Label("'(00)146000000000000014'", true));
            using (var ui = Open(new AggregationReportsControl(), project))
            {
                // The done condition waits for the refusal message, because no report is made and
                // nothing else would show that the page is finished.
                ui.Click("simpleButton_Send", () => ui.Messages.Count == 1);
                Assert.Equal("В закрытых паллетах присутствуют незакрытые коробки", ui.Messages[0]);
            }
            Assert.Empty(m_honestSign.LoadAggregationReports());
        }

        // ---- 5. Statistics ----

        [Fact]
        public void StatisticsPageListsFiltersByProductExportsAndDeletesPallets()
        {
            var milk = new[] { "0104600000000017215MILK001", "0104600000000017215MILK002" };
            var kefir = new[] { "0104600000000024215KEFIR01" };
            var project = MakeProject(("Молоко", Gtin, milk), ("Кефир", "04600000000024", kefir));
            var collector = m_honestSign.AggregationDataCollector;
            var products = project.DataSet.Tables["Products"].Rows;
            var printMilk = Printer(project, products[0], collector);
            printMilk(0);
            printMilk(1);
            collector.CloseBox(Label("'(00)046000000000000017'", true));
            collector.ClosePallet(Label("'(00)146000000000000014'", true));
            // Gives the kefir portion a later time than the milk portions, so the newest-first
            // order asserted below does not depend on two timestamps being equal.
            Thread.Sleep(20);
            // The milk pallet is already closed, so this print opens a new pallet, which is left
            // open.
            Printer(project, products[1], collector)(0);

            var page = new StatisticControl();
            using (var ui = Open(page, project))
            {
                var grid = ui.Find<DataGridView>("gridControl");
                // The product filter is the only ComboBoxEdit anywhere on the page.
                var filter = ui.All<ComboBoxEdit>().Single();
                // Returns the codes of the selected rows in grid order, not in the order they were
                // selected.
                Func<string[]> selected = () => grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(x => x.Index).Select(x => ((AggregationPortion)x.DataBoundItem).TP).ToArray();

                // the portions, newest first
                Assert.Equal(new[] { kefir[0], milk[1], milk[0] }, grid.Rows.Cast<DataGridViewRow>().Select(x => ((AggregationPortion)x.DataBoundItem).TP));
                // Each filter entry is the type, the product and that product's code count, in
                // project order.
                Assert.Equal(new[] { "Молочная продукция - Молоко - кодов 2", "Молочная продукция - Кефир - кодов 1" }, filter.Items.Cast<object>().Select(x => x.ToString()));

                // a product selects the portions of its codes
                grid.ClearSelection();
                filter.SelectedIndex = 0;
                ui.Pump();
                Assert.Equal(new[] { milk[1], milk[0] }, selected());
                Assert.Equal("Выбранно 2 записей", ui.Find<LabelControl>("labelControl").Text);

                var csv = Path.Combine(m_folder, "codes.csv");
                // Answers are used in order: Yes for the confirmation message box, then the path
                // for the save dialog. A DialogResult is taken only by a message box and a string
                // only by a file dialog.
                ui.Answers.Enqueue(DialogResult.Yes);
                ui.Answers.Enqueue(csv);
                ui.ClickItem("Сохранить выбранные в файл ", () => ui.Messages.Count == 2);
                Assert.Equal(new[] { "Сохранить выбранные записи?", "Завершено успешно!" }, ui.Messages);
                // Each line holds one selected code in double quotes, in grid order (newest
                // first).
                Assert.Equal(new[] { "\"" + milk[1] + "\"", "\"" + milk[0] + "\"" }, File.ReadAllLines(csv));

                var xls = Path.Combine(m_folder, "codes.xls");
                ui.Answers.Enqueue(DialogResult.Yes);
                ui.Answers.Enqueue(xls);
                // The path is accepted by the dialog and refused afterwards: the confirmation and
                // the error become messages 3 and 4, and no file is written.
                ui.ClickItem("Сохранить выбранные в файл ", () => ui.Messages.Count == 4);
                Assert.Equal("Расширение файла должно быть CSV или TXT", ui.Messages[3]);
                Assert.False(File.Exists(xls));

                // the pallets, newest first
                ui.ClickItem("Показать КИТУ");
                // The open pallet has no TPIC yet and is shown with this text; it comes first
                // because it is the newer pallet.
                Assert.Equal(new[] { "Незакрытая паллета", "(00)146000000000000014" }, grid.Rows.Cast<DataGridViewRow>().Select(x => ((AggregationPallet)x.DataBoundItem).TPIC));
                // Kefir (filter entry 1) selects the open pallet in row 0; milk (entry 0) selects
                // the closed pallet in row 1.
                filter.SelectedIndex = 1;
                ui.Pump();
                Assert.Equal(new[] { 0 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index));
                filter.SelectedIndex = 0;
                ui.Pump();
                Assert.Equal(new[] { 1 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index));

                var json = Path.Combine(m_folder, "pallets.json");
                // Messages is cleared so the done condition can count from zero again.
                ui.Messages.Clear();
                ui.Answers.Enqueue(DialogResult.Yes);
                ui.Answers.Enqueue(json);
                ui.ClickItem("Сохранить выбранные в файл ", () => ui.Messages.Count == 2);
                Assert.Equal("Завершено успешно!", ui.Messages[1]);
                // Only the selected closed pallet is exported, with its boxes and portions nested
                // as in the stored model.
                var pallet = (JObject)Assert.Single(JArray.Parse(File.ReadAllText(json)));
                Assert.Equal("(00)146000000000000014", (string)pallet["TPIC"]);
                Assert.Equal(milk, pallet["AggregationBoxes"][0]["AggregationPortions"].Select(x => (string)x["TP"]));

                // the open pallet is deleted
                SelectRow(ui, 0);
                ui.Messages.Clear();
                ui.Answers.Enqueue(DialogResult.Yes);
                ui.ClickItem("Удалить выбранные", () => ui.Messages.Count == 1);
                Assert.Equal("Удалить выбранные записи?", ui.Messages[0]);
                Assert.Equal(1, grid.Rows.Count);
            }
            // A new collector on the database sees only the closed pallet, so the delete was
            // persisted.
            Assert.Equal("(00)146000000000000014", Assert.Single(new AggregationDataCollector(DatabasePath).Pallets).TPIC);
        }

        /// <summary>Picks the project's product with codes and selects these of its codes.</summary>
        static void SelectCodes(Ui ui, params string[] codes)
        {
            // Index 0 is the first product with codes; choosing it fills the code list.
            var products = ui.Find<ComboBoxEdit>("comboBoxEdit_Products");
            products.SelectedIndex = 0;
            var list = ui.Find<ListBox>("listBoxControl_Codes");
            list.ClearSelected();
            foreach (var code in codes)
                list.SetSelected(list.Items.IndexOf(code), true);
        }

        /// <summary>
        /// Clears the selection first so that only this row is selected; Update Status and Delete
        /// act on the selected rows.
        /// </summary>
        static void SelectRow(Ui ui, int row)
        {
            var grid = ui.Find<DataGridView>("gridControl");
            grid.ClearSelection();
            grid.Rows[row].Selected = true;
        }

        // ---- 3. Utilisation, dropout, introduce goods, receipt ----

        [Fact]
        public void UtilisationDropoutIntroduceGoodsAndReceiptPagesSendAndStoreTheirRecords()
        {
            // The four codes are shared out: 0 and 1 for utilisation and introduction, 2 for
            // dropout, 3 for receipt.
            var codes = IssueCodes(4);
            var project = MakeProject(("Молоко 3,2%", Gtin, codes));

            using (var ui = Open(new UtilisationReportsControl(), project))
            {
                SelectCodes(ui, codes[0], codes[1]);
                // The attribute object shown matches the product group set in the constructor
                // (milk).
                var attributes = (UrMilkAttrubute)ui.Find<PropertyGrid>("propertyGrid_Attributes").SelectedObject;
                attributes.ProductionDate = new DateTime(2024, 3, 5);
                attributes.BatchNumber = "П-15";
                ui.Click("simpleButton_Send");

                Assert.Empty(ui.Messages);
                var report = Assert.Single(m_honestSign.UtilisationReportForDBCollection.Items);
                Assert.Equal(new[] { codes[0], codes[1] }, report.Codes);
                Assert.Equal("SENT", report.Status.ApiName);
                var sent = m_server.FindReport(report.ReportId);
                Assert.Equal("milk", (string)sent["productGroup"]);
                Assert.Equal(new[] { codes[0], codes[1] }, sent["sntins"].Values<string>());
                Assert.Equal("2024-03-05", (string)sent["attributes"]["productionDate"]);
                Assert.Equal("П-15", (string)sent["attributes"]["batchNumber"]);

                SelectRow(ui, 0);
                ui.Click("simpleButton_UpdateStatus");
                Assert.Equal("SUCCESS", m_honestSign.UtilisationReportForDBCollection.Items.Single().Status.ApiName);
            }

            using (var ui = Open(new DropoutReportsControl(), project))
            {
                SelectCodes(ui, codes[2]);
                ui.Find<ComboBoxEdit>("comboBoxEdit_Reason").SelectedItem = m_honestSign.DropoutReasonItems.First(x => x.ApiName == "DEFECT");
                ui.Click("simpleButton_Send");

                Assert.Empty(ui.Messages);
                var report = Assert.Single(m_honestSign.DropoutReportForDBCollection.Items);
                Assert.Equal("DEFECT", report.DropoutReason.ApiName);
                Assert.Equal(new[] { codes[2] }, report.Codes);
                var sent = m_server.FindReport(report.ReportId);
                Assert.Equal("DEFECT", (string)sent["reason"]);
                Assert.Equal(new[] { codes[2] }, sent["sntins"].Values<string>());

                SelectRow(ui, 0);
                ui.Click("simpleButton_UpdateStatus");
                // Status.ToString gives the status's display text, not its ApiName.
                Assert.Equal("Отчёт обработан успешно", m_honestSign.DropoutReportForDBCollection.Items.Single().Status.ToString());
            }

            using (var ui = Open(new IntroduceGoodsControl(), project))
            {
                SelectCodes(ui, codes[0], codes[1]);
                var document = (PuttingIntoCirculation)ui.Find<PropertyGrid>("propertyGrid_Document").SelectedObject;
                document.ParticipantINN = "7700000001";
                document.ProductionDate = new DateTime(2024, 3, 5);
                ui.Find<TextEdit>("textEdit_Tnved").Text = "0401201100";
                ui.Click("simpleButton_Send");

                Assert.Empty(ui.Messages);
                var stored = Assert.Single(m_honestSign.PuttingIntoCirculations.Items);
                var sent = m_server.FindDocument(stored.Identifier.Trim('{', '}'));
                Assert.Equal("7700000001", (string)sent["participant_inn"]);
                Assert.Equal("2024-03-05", (string)sent["production_date"]);
                // The test never sets the production type; the page sends OWN_PRODUCTION itself.
                Assert.Equal("OWN_PRODUCTION", (string)sent["production_type"]);
                Assert.Equal(new[] { codes[0], codes[1] }, sent["products"].Select(x => (string)x["uit_code"]));
                Assert.Equal("0401201100", (string)sent["products"][0]["tnved_code"]);
            }

            using (var ui = Open(new ReceiptControl(), project))
            {
                SelectCodes(ui, codes[3]);
                ui.Find<ComboBoxEdit>("comboBoxEdit_Reason").SelectedItem = m_honestSign.ReceiptReasonItems.First(x => x.ApiName == "RETAIL");
                var receipt = (Receipt)ui.Find<PropertyGrid>("propertyGrid_Receipt").SelectedObject;
                receipt.Inn = "7700000001";
                receipt.DocumentNumber = "УПД-7";
                ui.Click("simpleButton_Send");

                Assert.Empty(ui.Messages);
                var stored = Assert.Single(m_honestSign.ReceiptCollection.Items);
                Assert.Equal("RETAIL", stored.Action);
                var sent = m_server.FindDocument(stored.Identifier.Trim('{', '}'));
                Assert.Equal("7700000001", (string)sent["inn"]);
                Assert.Equal("RETAIL", (string)sent["action"]);
                Assert.Equal(codes[3], (string)sent["products"][0]["cis"]);
                Assert.Equal("УПД-7", (string)sent["products"][0]["primary_document_number"]);
            }
        }

        [Fact]
        public void APageShowsTheMessageTheServerGaveWhenItRefuses()
        {
            var codes = IssueCodes(1);
            var project = MakeProject(("Молоко 3,2%", Gtin, codes));

            using (var ui = Open(new ReceiptControl(), project))
            {
                SelectCodes(ui, codes[0]);
                ui.Find<ComboBoxEdit>("comboBoxEdit_Reason").SelectedIndex = 0;
                ui.Click("simpleButton_Send", () => ui.Messages.Count == 1);

                // Trimmed because the page's text may have surrounding whitespace or line breaks.
                Assert.Equal("Код ошибки: 400\r\nОшибка: Не заполнено обязательное поле inn", ui.Messages[0].Trim());
                Assert.Empty(m_honestSign.ReceiptCollection.Items);
            }

            m_honestSign.Settings.OMSId = "another-oms";
            using (var ui = Open(new DropoutReportsControl(), project))
            {
                SelectCodes(ui, codes[0]);
                ui.Find<ComboBoxEdit>("comboBoxEdit_Reason").SelectedIndex = 0;
                ui.Click("simpleButton_Send", () => ui.Messages.Count == 1);

                Assert.Equal("Станция управления заказами не найдена: another-oms", ui.Messages[0].Trim());
                Assert.Empty(m_honestSign.DropoutReportForDBCollection.Items);

                // nothing is sent without codes
                ui.Find<ListBox>("listBoxControl_Codes").ClearSelected();
                ui.Click("simpleButton_Send", () => ui.Messages.Count == 2);
                Assert.Equal("Не выбраны коды маркировки", ui.Messages[1]);
            }
        }

        // ---- 4. Orders ----

        [Fact]
        public void OrderFormOrdersCodesForEachGtinWithACountAndTheCodesComeFromTheOrder()
        {
            // Only the first item has a count, so one order is created; its GTIN has a trailing
            // space that the stored order no longer has.
            var gtins = new List<GtinComboBoxItem>
            {
                new GtinComboBoxItem("Молоко 3,2%", Gtin + " ") { Count = 5 },
                new GtinComboBoxItem("Кефир", "04600000000024"),
            };
            using (var form = new OrderForMCCreationForm(gtins, m_honestSign))
            using (var ui = new Ui(form))
            {
                // On success the form closes, so the pump waits until the form is disposed or
                // hidden.
                ui.Click("sbCreateNewOrder", () => form.IsDisposed || !form.Visible);
                Assert.Empty(ui.Messages);
            }

            var order = Assert.Single(m_honestSign.MarkingCodesOrderCollection.Items);
            Assert.Equal(Gtin, order.GTIN);
            Assert.Equal("Молоко 3,2%", order.Product);
            Assert.Equal(5, order.Qty);
            Assert.Equal("CREATED", order.Status.ApiName);

            var fromOrder = Task.Run(() => m_honestSign.GetMCFromOrderAsync(order.OrderId, 5, Gtin)).Result;
            Assert.Equal(m_server.OmsId, fromOrder.OmsId);
            // All five codes in the order are distinct.
            Assert.Equal(5, fromOrder.Codes.Distinct().Count());
            Assert.All(fromOrder.Codes, x => Assert.StartsWith("01" + Gtin + "21", x));

            var list = Task.Run(() => m_honestSign.GetAllOrderForMCAsync()).Result;
            Assert.Equal(order.OrderId, (string)list["orderInfos"][0]["orderId"]);
            // Taking all five codes leaves the order's buffer empty.
            Assert.Equal(0, (int)list["orderInfos"][0]["buffers"][0]["leftInBuffer"]);

            // the buffer is empty now: the order station's message comes through
            var empty = Assert.ThrowsAny<Exception>(() => Task.Run(() => m_honestSign.GetMCFromOrderAsync(order.OrderId, 1, Gtin)).GetAwaiter().GetResult());
            Assert.Equal("В буфере осталось 0 кодов, запрошено 1", empty.Message.Trim());
        }

        [Fact]
        public void OrderFormWithoutCountsOrProductGroupOrdersNothing()
        {
            // The only GTIN has no count, so nothing can be ordered.
            var gtins = new List<GtinComboBoxItem> { new GtinComboBoxItem("Молоко", Gtin) };
            using (var form = new OrderForMCCreationForm(gtins, m_honestSign))
            using (var ui = new Ui(form))
            {
                ui.Click("sbCreateNewOrder", () => ui.Messages.Count == 1);
                Assert.Equal("Надо указать заказываемое количество КМ хоть для одного GTIN", ui.Messages[0]);

                gtins[0].Count = 3;
                // With a count now set, a missing product group is the next check, and it too
                // stops the order before a sign-in.
                m_honestSign.Settings.ProductGroup = null;
                ui.Click("sbCreateNewOrder", () => ui.Messages.Count == 2);
                Assert.Equal("Не выбрана товарная группа", ui.Messages[1]);
                // The form stays open after either refusal, so the user can correct the input.
                Assert.True(form.Visible);
            }
            Assert.Empty(m_honestSign.MarkingCodesOrderCollection.Items);
            Assert.Equal(0, m_server.TokensIssued);
        }

        // ---- 6. CRPTReader ----

        [Fact]
        public async Task CrptReaderReadsTheCodesOfAPdfFromItsTextAndFromDataMatrixImages()
        {
            // Each printed code is followed by a space and more text on the same line; the
            // expected result holds only the part before the space.
            var printed = new[] { "0104600000000017215abcdeF", "0104600000000017215abcdeG" };
            // Contains a group separator and a second part; the reader must return it whole from
            // the image.
            var imaged = "0104600000000024215xyzAB\u001D93QWer";

            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var textPage = builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
            // A heading line that is not a code and must not appear in the result.
            textPage.AddText("Marking codes", 12, new PdfPoint(25, 760), font);
            textPage.AddText(printed[0] + " 93dGVz", 10, new PdfPoint(25, 700), font);
            textPage.AddText(printed[1] + " 93dGVy", 10, new PdfPoint(25, 680), font);
            var imagePage = builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
            var writer = new ZXing.BarcodeWriter
            {
                Format = ZXing.BarcodeFormat.DATA_MATRIX,
                Options = new ZXing.Datamatrix.DatamatrixEncodingOptions { Width = 200, Height = 200, GS1Format = true },
            };
            using (var bitmap = writer.Write(imaged))
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                // The PNG is placed in a 200 by 200 point rectangle on the second page.
                imagePage.AddPng(png.ToArray(), new PdfRectangle(50, 500, 250, 700));
            }
            var path = Path.Combine(m_folder, "codes.pdf");
            File.WriteAllBytes(path, builder.Build());

            var codes = (await CRPTReader.ReadIdentifiersAsync(path)).ToList();

            // The text page's codes come first in line order, followed by the image page's code.
            Assert.Equal(new[] { printed[0], printed[1], imaged }, codes);
        }

        /// <summary>
        /// Shows a page or form on this thread, answers its message boxes and file dialogs as a person would
        /// (the answers queued: a DialogResult for a message box, a path for a file dialog) and pumps messages.
        /// </summary>
        sealed class Ui : IDisposable
        {
            /// <summary>
            /// The given form, or a form created to hold the control.
            /// </summary>
            readonly Form m_form;
            /// <summary>
            /// A WinForms timer ticks only while messages are being processed: during Pump, and
            /// inside the nested loop of a modal dialog, which is how dialogs get answered.
            /// </summary>
            readonly System.Windows.Forms.Timer m_timer;
            /// <summary>
            /// The context and AutoInstall values found at construction; Dispose puts both back.
            /// </summary>
            readonly SynchronizationContext m_previous = SynchronizationContext.Current;
            readonly bool m_previousAutoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            /// <summary>
            /// Receives continuations posted by awaits on this thread; Pump runs them.
            /// </summary>
            readonly QueueContext m_context = new QueueContext();

            /// <summary>
            /// Called first in Dispose, while the form still exists.
            /// </summary>
            public Action Closing { get; set; }

            /// <summary>
            /// The time each modal form was first seen, for the 20-second limit.
            /// </summary>
            readonly Dictionary<Form, DateTime> m_shown = new Dictionary<Form, DateTime>();

            /// <summary>
            /// The text of every message box seen, in order, plus an "unanswered:" entry for each
            /// dialog closed by the limit.
            /// </summary>
            public List<string> Messages { get; } = new List<string>();

            public Queue<object> Answers { get; } = new Queue<object>();

            public Ui(Control content)
            {
                // Mono posts WindowsFormsSynchronizationContext work to the thread that first used it: the awaits of
                // the pages continue in this thread's queue instead, run while pumping.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(m_context);
                // A Form is shown as it is; any other control is docked to fill a 1400 by 800
                // form.
                m_form = content as Form;
                if (m_form == null)
                {
                    m_form = new Form { Width = 1400, Height = 800 };
                    content.Dock = DockStyle.Fill;
                    m_form.Controls.Add(content);
                }
                // Mono's file dialog opens in the last folder used, or on the desktop when that folder is gone,
                // and refuses to save while the folder it shows does not exist
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                m_form.Show();
                m_timer = new System.Windows.Forms.Timer { Interval = 20 };
                m_timer.Tick += (s, e) => AnswerDialogs();
                m_timer.Start();
                // Processes the messages from Show so the page is laid out before the test
                // continues.
                Application.DoEvents();
            }

            /// <summary>
            /// Runs on each timer tick. Modal forms of this thread are answered, and forms
            /// belonging to other threads are skipped.
            /// </summary>
            void AnswerDialogs()
            {
                // ToList takes a copy, since closing a dialog changes OpenForms during the loop.
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(x => x.Modal && !x.InvokeRequired).ToList())
                {
                    // a dialog left unanswered is closed after a while, so the test fails instead of waiting
                    DateTime since;
                    if (!m_shown.TryGetValue(dialog, out since))
                        m_shown[dialog] = since = DateTime.Now;
                    if (DateTime.Now - since > TimeSpan.FromSeconds(20))
                    {
                        Messages.Add("unanswered: " + dialog.Text);
                        dialog.Close();
                        continue;
                    }

                    // A message box is recognised by the non-public msgbox_text field that Mono's
                    // message box form has.
                    var text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(dialog));
                        // A DialogResult is taken only when it is at the head of the queue;
                        // otherwise the box gets OK and a path at the head stays for the file
                        // dialog. Setting DialogResult closes the modal form.
                        dialog.DialogResult = Answers.Count > 0 && Answers.Peek() is DialogResult ? (DialogResult)Answers.Dequeue() : DialogResult.OK;
                    }
                    else if (Answers.Count > 0 && Answers.Peek() is string path)
                    {
                        Answers.Dequeue();
                        // The path goes into the dialog's editable combo box, which must be
                        // exactly a ComboBox with DropDown style.
                        dialog.Controls.OfType<ComboBox>().First(x => x.GetType() == typeof(ComboBox) && x.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                        // clicked after this tick: the dialog may ask something in turn
                        var button = dialog.Controls.OfType<Button>().First(x => x.Text == "Save" || x.Text == "Open");
                        // BeginInvoke queues the click to run after this tick returns.
                        dialog.BeginInvoke(new Action(button.PerformClick));
                    }
                }
            }

            public T Find<T>(string name) where T : Control
            {
                // Searches nested controls; Single throws when no control or more than one has the
                // name.
                return (T)m_form.Controls.Find(name, true).Single();
            }

            /// <summary>
            /// Depth-first, each control before its children, through every level of nesting.
            /// </summary>
            public IEnumerable<T> All<T>(Control parent = null) where T : Control
            {
                foreach (Control child in (parent ?? m_form).Controls)
                {
                    if (child is T found)
                        yield return found;
                    foreach (var inner in All<T>(child))
                        yield return inner;
                }
            }

            /// <summary>Clicks the button and pumps until the page is done (the condition holds and no wait cursor shows).</summary>
            public void Click(string button, Func<bool> done = null)
            {
                Find<Button>(button).PerformClick();
                Pump(done);
            }

            /// <summary>Clicks the bar item shown with this caption.</summary>
            public void ClickItem(string caption, Func<bool> done = null)
            {
                // Captions are matched exactly, trailing spaces included; First throws when no bar
                // item has the caption.
                All<ToolStrip>().SelectMany(x => x.Items.Cast<ToolStripItem>()).First(x => x.Text == caption).PerformClick();
                Pump(done);
            }

            /// <summary>
            /// Runs at least one round: queued continuations, then window messages, then a 5 ms
            /// sleep. It stops when done returns true (or no done was given) and neither the form
            /// nor any control shows a wait cursor.
            /// </summary>
            public void Pump(Func<bool> done = null)
            {
                var watch = Stopwatch.StartNew();
                do
                {
                    m_context.Run();
                    Application.DoEvents();
                    Thread.Sleep(5);
                    // After 30 seconds it throws, naming the controls still showing a wait cursor,
                    // the open forms and the messages seen so far.
                    if (watch.Elapsed > TimeSpan.FromSeconds(30))
                        throw new TimeoutException("the page did not finish: " + string.Join(", ", All<Control>().Where(x => x.UseWaitCursor).Select(x => x.GetType().Name + " " + x.Name))
                            + " / forms: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(x => x.GetType().Name + " " + x.Text)) + " / messages: " + string.Join(" | ", Messages));
                }
                while (!(done?.Invoke() ?? true) || All<Control>().Any(x => x.UseWaitCursor) || m_form.UseWaitCursor);
                Application.DoEvents();
            }

            public void Dispose()
            {
                // The page is deinitialized and the timer stopped before the form is disposed, so
                // no tick reaches a disposed form. A form that already closed itself, such as the
                // order form, is not disposed again.
                Closing?.Invoke();
                m_timer.Dispose();
                if (!m_form.IsDisposed)
                    m_form.Dispose();
                // The previous context and AutoInstall are restored so later tests on this thread
                // behave as before.
                SynchronizationContext.SetSynchronizationContext(m_previous);
                WindowsFormsSynchronizationContext.AutoInstall = m_previousAutoInstall;
            }

            /// <summary>
            /// Post only queues work; Send runs it at once on the calling thread. CreateCopy
            /// returns this same instance, so every copy feeds the one queue.
            /// </summary>
            sealed class QueueContext : SynchronizationContext
            {
                readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> m_queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

                public override void Post(SendOrPostCallback d, object state)
                {
                    m_queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                }

                public override void Send(SendOrPostCallback d, object state)
                {
                    d(state);
                }

                public override SynchronizationContext CreateCopy()
                {
                    return this;
                }

                /// <summary>
                /// Keeps dequeuing until the queue is empty, so continuations posted by the ones
                /// being run also run in the same call.
                /// </summary>
                public void Run()
                {
                    KeyValuePair<SendOrPostCallback, object> item;
                    while (m_queue.TryDequeue(out item))
                        item.Key(item.Value);
                }
            }
        }
    }
}
