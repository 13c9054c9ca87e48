/*
 * Drives the operator workplace pages in-process against local servers that take the label
 * printer's jobs and answer as a scale, then checks printed jobs, journal files, counters and
 * dialog texts. OperatorFixture builds the service provider once, registers the printer and starts
 * UiThread, a single message-loop thread that all tests share. Each test's constructor snapshots
 * the user's files and resets the desktop settings, and its Dispose puts the files back. A test
 * passes its body to RunUi, which posts it to the loop and blocks the xUnit thread until it ends,
 * while a timer on the loop answers modal dialogs and records them in m_messages. Bodies poll with
 * Until, whose awaits keep the loop running, and reach private members through reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Common;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;

using PrinterServer;
using ScaleServer;

using SimplePacking.Model.Common;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.Common.Services.Metrics;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.ForProject;
using SimplePacking.Model.OperatorWorkplace.Services.Printer;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using SimplePacking.Presenter.OperatorWorkplace;
using SimplePacking.View.OperatorWorkplace.Impl;

using SimplePackingDesktop;
using SimplePackingDesktop.Controls;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>Where the operator program keeps its configuration during the tests.</summary>
    sealed class OperatorTestApplicationData : IApplicationData
    {
        /// <summary>
        /// Static and built once per process from a new GUID, so every test in a run shares one
        /// folder and separate runs never collide; the fixture creates it and nothing here deletes
        /// it.
        /// </summary>
        public static readonly string Directory = Path.Combine(Path.GetTempPath(), "sp-operator-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The trailing separator is part of the value, so a file name can be appended to it
        /// directly.
        /// </summary>
        public string ConfigDirectory => Path.Combine(Directory, "configs") + Path.DirectorySeparatorChar;
        public Version Version => new Version(1, 0);
        public string LicenseRtf => " ";
        public string CopyRight => "test";
        public string Name => "SimplePacking Desktop";
        public string ApplicationDirectory => Directory;
        public string LogFilePath => Path.Combine(Directory, "log.txt");
    }

    /// <summary>
    /// The operator program as Program.Main joins it (host services, ServiceLocator), a label printer
    /// stand-in named in the printing settings and chosen for portion, box and pallet labels, and a UI
    /// thread with a message loop on which the pages run. Message boxes are answered and remembered.
    /// </summary>
    public sealed class OperatorFixture : IDisposable
    {
        /// <summary>
        /// Listens on a local port; each job it receives is added to Jobs, whose count the tests
        /// compare before and after an action.
        /// </summary>
        public readonly RawPrinterServer PrinterServer = new RawPrinterServer();
        public readonly IServiceProvider Services;
        public readonly UiThread Ui = new UiThread();

        public OperatorFixture()
        {
            // The folder must exist before the fonts service, logs and journals are set up to
            // write into it.
            System.IO.Directory.CreateDirectory(OperatorTestApplicationData.Directory);
            // These singletons are registered after the model extensions, so a single
            // GetRequiredService resolves to them even if an extension also registers the same
            // interface.
            var services = new ServiceCollection()
                .AddSpLogging()
                .AddSpMetrics()
                .AddCommonModel()
                .AddWorkplaceModel()
                // DeviceCodeProvider reads the Windows volume serial through WMI, which Mono lacks.
                .AddSingleton<SimplePacking.Model.OperatorWorkplace.Services.Signing.IDeviceCodeProvider>(new FixedDeviceCode("ABCDE-FGHJK-LMNPQ-RSTUV-WXYZ2"))
                .AddSingleton<IApplicationData, OperatorTestApplicationData>()
                .AddSingleton<Common.Fonts.IFontsService>(new Common.Fonts.FontsService(OperatorTestApplicationData.Directory))
                .AddPresenter()
                .AddViewImpl();
            Services = services.BuildServiceProvider();
            // Code that looks services up through ServiceLocator rather than a constructor gets
            // this same provider; each test sets it again in its constructor.
            ServiceLocator.SetLocation(Services);

            var settings = Services.GetRequiredService<ISettingsService>();
            // The printer settings are stored first, then the services are initialized, then the
            // printers are enumerated; the direct printer points at the local raw server's port.
            // The constructor cannot await, so each step blocks with GetResult.
            settings.PutSettingsAsync(new PrintingSettings
            {
                DirectPrinters = { new DirectPrinterSettings { Name = "TestLabelPrinter", Address = "127.0.0.1", Port = PrinterServer.Port, Language = "ZPL", DPI = 203 } }
            }).GetAwaiter().GetResult();
            Services.InitializeAsync(CancellationToken.None).GetAwaiter().GetResult();
            // First throws when no enumerated printer id contains the configured name, which fails
            // the collection before any test runs.
            PrinterId = Services.GetRequiredService<IPrinterEnumeratorService>()
                .EnumerablePrintersAsync(CancellationToken.None).GetAwaiter().GetResult()
                .First(x => x.Id.Contains("TestLabelPrinter")).Id;
        }

        public readonly string PrinterId;

        /// <summary>
        /// Only the printer server is released; the UI thread is a background thread and ends with
        /// the process.
        /// </summary>
        public void Dispose()
        {
            PrinterServer.Dispose();
        }
    }

    /// <summary>
    /// One UI thread with a message loop for all the tests (Mono's Windows Forms runs one loop per
    /// process well). A timer on it closes the modal dialogs of the running test.
    /// </summary>
    public sealed class UiThread
    {
        /// <summary>
        /// Created on the loop thread once its message loop is running; Run posts each test body
        /// through it.
        /// </summary>
        private SynchronizationContext m_context;
        /// <summary>
        /// Replaced by every Run and read by the timer at each dialog, so a test can change its
        /// answers between dialogs.
        /// </summary>
        private Func<Form, DialogResult> m_answer;
        private List<string> m_messages;

        public UiThread()
        {
            // Signalled once the synchronization context exists and the timer is running, which is
            // what the constructor waits for.
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                // Each modal form is handled once: after it is answered it stays in this set, so a
                // form still open on later ticks is not asked again.
                var closed = new HashSet<Form>();
                // Every 50 ms the timer looks for new modal dialogs; it ticks on the loop thread,
                // between the awaits of the running body.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // Only modal forms are taken, so the page hosts opened with Show are left
                    // alone; ToList copies the list first because answering a form closes it and
                    // changes OpenForms.
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(x => x.Modal && !closed.Contains(x)).ToList())
                    {
                        closed.Add(form);
                        // Message box forms keep their text in this private field; for any other
                        // dialog GetField returns null and the entry is only "caption|".
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string;
                        lock (m_messages)
                            m_messages.Add(form.Text + "|" + text);
                        // Any result other than None closes the modal form; None leaves it open,
                        // and since it is already in closed, the timer does not answer it again.
                        form.DialogResult = m_answer(form);
                    }
                };
                // The handler removes itself, so it runs only on the first idle, after
                // Application.Run has started the loop on this thread; a context created there
                // posts work to this thread.
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Application.Idle -= idle;
                    m_context = new WindowsFormsSynchronizationContext();
                    SynchronizationContext.SetSynchronizationContext(m_context);
                    timer.Start();
                    ready.Set();
                };
                Application.Idle += idle;
                // With no main form the loop runs until the process ends.
                Application.Run();
            });
            // Background, so the loop never keeps the test process alive; STA because Windows
            // Forms controls need a single-threaded apartment.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits up to 30 seconds for the first idle of the new loop.
            ready.Wait(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Blocks the calling xUnit thread until body has finished on the loop thread, then passes
        /// on its outcome.
        /// </summary>
        public void Run(Func<Task> body, Func<Form, DialogResult> answer, List<string> messages)
        {
            // Set before posting, so the timer uses this test's answer function and message list
            // from its first tick.
            m_answer = answer;
            m_messages = messages;
            var done = new TaskCompletionSource<bool>();
            // The posted async lambda returns to the loop at its first await; the completion
            // source carries the body's completion or exception back to the waiting thread.
            m_context.Post(async _ =>
            {
                // Setting the context inside the posted call makes every await in body resume on
                // the loop thread, where the controls live.
                SynchronizationContext.SetSynchronizationContext(m_context);
                try
                {
                    await body();
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            // Wait returns false after 90 seconds; the IsCompleted check still passes a body that
            // finished at that very moment.
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(90)) || done.Task.IsCompleted, "The UI work did not finish in time");
            // GetResult rethrows the body's own exception, so a failed assertion inside body is
            // reported as that assertion and not wrapped in an AggregateException.
            done.Task.GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Every test class in this collection shares one OperatorFixture, and the collection never
    /// runs at the same time as any other, since all tests share the one UI loop, the registry
    /// value and the user's files.
    /// </summary>
    [CollectionDefinition("Operator", DisableParallelization = true)]
    public class OperatorCollection : ICollectionFixture<OperatorFixture>
    {
    }

    [Collection("Operator")]
    public class OperatorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so the message list below starts empty
        /// for every test.
        /// </summary>
        private readonly OperatorFixture m_fixture;
        private readonly List<string> m_messages = new List<string>();

        /// <summary>The user's program files the pages write (settings, work status, saved counters), kept to be put back.</summary>
        private readonly Dictionary<string, byte[]> m_userFiles = new[] { "sp_settings.xml", "workstatus.xml", "workstatus_settings.xml" }
            .Select(x => Path.Combine(Common.Utils.Utils.SPDDir, x))
            .Concat(Enum.GetValues(typeof(StateSaverMode)).Cast<StateSaverMode>().Select(StateSaver.GetFileName)).ToDictionary(x => x, x => File.Exists(x) ? File.ReadAllBytes(x) : null);
        /// <summary>
        /// The scanner port value as it was before the test, or null when absent; Dispose writes it
        /// back or deletes the value.
        /// </summary>
        private readonly object m_scannerPort = Registry.GetValue(SimplePackingDesktop.Program.RegistryKeyName, "CurrentBSScannerSerialPort", null);

        public void Dispose()
        {
            // A file that did not exist before (null) is deleted, and any other is rewritten with
            // its saved bytes, so what the pages wrote does not reach the next test.
            foreach (var file in m_userFiles)
                if (file.Value == null)
                    File.Delete(file.Key);
                else
                    File.WriteAllBytes(file.Key, file.Value);
            // Clears the static field behind Settings.Instance, as the settings test does before
            // reading options back, so the next test does not start from this test's object.
            typeof(SimplePackingDesktop.Settings).GetField("mS_Settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (m_scannerPort != null)
                Registry.SetValue(SimplePackingDesktop.Program.RegistryKeyName, "CurrentBSScannerSerialPort", m_scannerPort);
            else
                Registry.CurrentUser.OpenSubKey(@"BRALEZA\SPD", true)?.DeleteValue("CurrentBSScannerSerialPort", false);
        }

        public OperatorTests(OperatorFixture fixture)
        {
            // Field initializers run before this body, so the user's files and the scanner port
            // are already saved before any setting below is changed.
            m_fixture = fixture;
            ServiceLocator.SetLocation(m_fixture.Services);
            var s = SimplePackingDesktop.Settings.Instance;
            // All three label levels print to the one printer the fixture registered.
            s.PrinterPortionId = s.PrinterBoxId = s.PrinterPalletId = m_fixture.PrinterId;
            // Every option is set to a fixed value for each test, so one test's toggles
            // (comparator mode, scanner, copy prompt, counter saving) never become the next test's
            // starting point.
            s.IsUseScanner = false;
            s.IsUsedPLUKeyboard = false;
            s.FastBoxClosing = true;
            s.FastPalletClosing = true;
            s.AskNumberOfCopies = false;
            s.ComparatorMode = false;
            s.IsPrintPortionLabel = true;
            s.PrintOnScanner = false;
            s.IsSingleModeSaveCounters = false;
            s.IsGroupModeSaveCounters = false;
            s.IsProductModeSaveCounters = false;
            // New journal file names per test, so Journal() sees only records this test wrote.
            s.MagazinFileName = Path.Combine(OperatorTestApplicationData.Directory, $"log-{Guid.NewGuid():N}.csv");
            s.ProductsPrintModeLogFileName = Path.Combine(OperatorTestApplicationData.Directory, $"products-{Guid.NewGuid():N}.csv");
            // The scale is off by default; tests that use a scale store their own ScalesSettings
            // before starting the page.
            Put(new ScalesSettings { UseScales = false });
        }

        #region helpers

        /// <summary>
        /// Stores one settings object through the settings service and blocks until it is written.
        /// </summary>
        private void Put<T>(T settings) =>
            m_fixture.Services.GetRequiredService<ISettingsService>().PutSettingsAsync(settings).GetAwaiter().GetResult();

        /// <summary>
        /// Labels received so far by the local printer server over the whole run, so tests compare
        /// differences against a start value.
        /// </summary>
        private int Jobs => m_fixture.PrinterServer.Jobs.Count;

        /// <summary>
        /// The first line of the journal file is skipped as a header; a file not yet written gives
        /// an empty array, so a wait for N records simply keeps polling until the page writes.
        /// </summary>
        private string[] Journal(string fileName = null) =>
            File.Exists(fileName ?? SimplePackingDesktop.Settings.Instance.MagazinFileName)
                ? File.ReadAllLines(fileName ?? SimplePackingDesktop.Settings.Instance.MagazinFileName).Skip(1).ToArray()
                : new string[0];

        /// <summary>
        /// Runs body on the UI thread; every modal dialog shown meanwhile is remembered (caption and
        /// text) and closed with the answer given for it.
        /// </summary>
        private void RunUi(Func<Task> body, Func<Form, DialogResult> answer = null)
        {
            // Without an answer function every dialog is closed with OK.
            m_fixture.Ui.Run(body, answer ?? (form => DialogResult.OK), m_messages);
        }

        /// <summary>Lets the UI loop run until the condition holds (at most 40 s).</summary>
        private static async Task Until(Func<bool> condition)
        {
            // The deadline is 40 seconds from the first check.
            var end = DateTime.UtcNow.AddSeconds(40);
            // Each awaited Task.Delay returns control to the message loop, so page handlers, the
            // page timers and the dialog timer keep running while the condition is polled; a
            // blocking wait would stop them all.
            while (!condition() && DateTime.UtcNow < end)
                await Task.Delay(50);
            // The condition is checked once more, so a timeout fails the test with this message
            // instead of returning quietly.
            Assert.True(condition(), "the expected state was not reached in time");
        }

        /// <summary>
        /// Reads a private instance field of the object's runtime type by its exact name.
        /// </summary>
        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Invokes a private instance method; an async method gives back its Task as object, which
        /// callers cast and await, and a thrown exception arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>Shows a page in a window as the main form does.</summary>
        private static Form Host(Control page)
        {
            // Show opens the form without a modal loop, so the dialog timer skips it; callers
            // dispose it with using, which also disposes the page inside.
            var form = new Form { Width = 1300, Height = 800 };
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            form.Show();
            return form;
        }

        #endregion



        #region project

        /// <summary>
        /// A project as the editor makes it: one product type with two products (box of 2 portions,
        /// pallet of 2 boxes), containers, an operator, and a template with portion, box and pallet labels.
        /// </summary>
        private static Project MakeProject(bool withCounts = true)
        {
            // Each call gets a new GUID in the name, so two projects made by different calls never
            // share a name.
            var project = new Project { Name = "Тестовый проект " + Guid.NewGuid().ToString("N") };
            project.ProjectSettings.BoxEnabled = true;
            project.ProjectSettings.ContainerEnabled = true;
            project.ProjectSettings.OperatorEnabled = true;
            project.ProjectSettings.PortionRepeats = 1;
            project.ProjectSettings.BoxRepeats = 1;
            project.ProjectSettings.ContainerRepeats = 1;
            var ds = project.DataSet;
            // Rows are filled by position, so the values must follow each table's column order:
            // containers take an id, a name, a code that can be scanned as tara and a weight.
            ds.Tables["ProductTypes"].Rows.Add(1, "Сыр");
            // The 0.010 portion tara is what turns a 1.03 reading into the 1.02 net weight the
            // comparator test expects.
            ds.Tables["Containers"].Rows.Add(1, "Пакет", "T1", 0.010m);
            ds.Tables["Containers"].Rows.Add(2, "Коробка", "T2", 0.500m);
            ds.Tables["Containers"].Rows.Add(3, "Поддон", "T3", 20m);
            var products = ds.Tables["Products"];
            // Only with withCounts are the count columns added and set to 2, giving the
            // two-portion boxes and two-box pallets the counting tests trace.
            if (withCounts)
            {
                products.Columns.Add("SPPortionCountField", typeof(int));
                products.Columns.Add("SPBoxCountField", typeof(int));
            }
            var a = products.NewRow();
            a["Id"] = 1; a["Name"] = "Гауда"; a["Identifier"] = "4600000000017"; a["IdProductType"] = 1;
            a["IdContainerPortion"] = 1; a["IdContainerBox"] = 2; a["IdContainerPallet"] = 3;
            var b = products.NewRow();
            // The second product copies the first row's values, then changes id, name and
            // identifier; the counts are set after the copy for both rows.
            b.ItemArray = a.ItemArray;
            b["Id"] = 2; b["Name"] = "Эдам"; b["Identifier"] = "4600000000024";
            if (withCounts)
            {
                a["SPPortionCountField"] = 2; a["SPBoxCountField"] = 2;
                b["SPPortionCountField"] = 2; b["SPBoxCountField"] = 2;
            }
            products.Rows.Add(a);
            products.Rows.Add(b);
            // The operator codes in the last column are the ones the scanner test scans.
            ds.Tables["Operators"].Rows.Add(1, "Иванов", "OP0001");
            ds.Tables["Operators"].Rows.Add(2, "Петров", "OP0002");

            // The templates table ties the template name to product type 1, the one product type
            // both products belong to.
            var templates = new DataTable(Project.TemplatesTableName);
            templates.Columns.Add("Name", typeof(string));
            templates.Columns.Add(Project.TemplatesTable_IdProductTypeFieldName, typeof(int));
            templates.Rows.Add("Этикетка", 1);
            ds.Tables.Add(templates);
            // The identifier is the code scanned to choose this template; the template has one 58
            // by 40 label for each of portion, box and container.
            var template = new Common.Label.Template { Name = "Этикетка", Identifier = "BR0001" };
            foreach (var name in new[] { "portion", "box", "container" })
                template.LabelTemplate2024s.Add(new Common.Label.LabelTemplate2024 { Name = "Этикетка_" + name, Width = 58, Height = 40 });
            project.Templates.Add(template);
            // Both counters add 1 from a start of 0, so after two boxes the box counter reads 2.
            project.ProductCounters.Add(new Counter { Name = "Порции", Formula = "'1'", StartValue = 0m });
            project.BoxCounters.Add(new Counter { Name = "Ящики", Formula = "'1'", StartValue = 0m });
            return project;
        }

        /// <summary>
        /// Builds the single mode page from the fixture's services, the same objects every other
        /// page in the test uses.
        /// </summary>
        private SingleModeControlEx NewSingleMode() => new SingleModeControlEx(
            m_fixture.Services.GetRequiredService<ISettingsService>(),
            m_fixture.Services.GetRequiredService<IScalesFactory>(),
            m_fixture.Services.GetRequiredService<IWeightProcessorFactory>(),
            m_fixture.Services.GetRequiredService<Microsoft.Extensions.Logging.ILoggerFactory>());

        private XtraSettingsControl NewSettingsPage() => new XtraSettingsControl(
            m_fixture.Services.GetRequiredService<IScalesDetector>(),
            m_fixture.Services.GetRequiredService<ISettingsService>(),
            m_fixture.Services.GetRequiredService<SimplePacking.Presenter.Base.IPresentersFactory>(),
            m_fixture.Services.GetRequiredService<ISpbProjectLoaderService>(),
            m_fixture.Services.GetRequiredService<Microsoft.Extensions.Logging.ILogger<XtraSettingsControl>>(),
            m_fixture.Services.GetRequiredService<Microsoft.Extensions.Logging.ILoggerFactory>());

        #endregion

        // The options of the Settings page are written at once and shown again by a
        // new program start (a fresh settings store and a fresh page).
        [Fact]
        public void SettingsPage_OptionsAreSavedAndShownAgainAfterRestart()
        {
            RunUi(async () =>
            {
                // A fresh page on the settings store the constructor filled; its check boxes are
                // found by caption text.
                var page = NewSettingsPage();
                using (Host(page))
                {
                    page.Initialize();
                    await Task.Delay(500);
                    // Single throws unless exactly one check box has this caption.
                    Boxes(page).Single(x => x.Text == "Компараторный режим").Checked = true;
                    Boxes(page).Single(x => x.Text == "Быстрое закрытие ящика").Checked = false;
                }

                // Dropping the cached settings object makes Instance read the stored settings
                // again, so these asserts show the toggles were written while the page was open.
                typeof(SimplePackingDesktop.Settings).GetField("mS_Settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                Assert.True(SimplePackingDesktop.Settings.Instance.ComparatorMode);
                Assert.False(SimplePackingDesktop.Settings.Instance.FastBoxClosing);

                var again = NewSettingsPage();
                using (Host(again))
                {
                    again.Initialize();
                    // The new page may fill its controls after Initialize returns, so the test
                    // waits for the check box to show the stored value.
                    await Until(() => Boxes(again).Single(x => x.Text == "Компараторный режим").Checked);
                    Assert.False(Boxes(again).Single(x => x.Text == "Быстрое закрытие ящика").Checked);
                    // All lists controls depth-first, so the first combo box found is the portion
                    // printer's.
                    var portionPrinter = Combos(again)[0];
                    await Until(() => portionPrinter.SelectedItem != null);
                    Assert.Equal(SimplePackingDesktop.Settings.Instance.PrinterPortionId, ((SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer)portionPrinter.SelectedItem).Id);
                }
            });
            // Both options go back to the constructor's values on the shared settings object.
            SimplePackingDesktop.Settings.Instance.ComparatorMode = false;
            SimplePackingDesktop.Settings.Instance.FastBoxClosing = true;
        }

        // The scale search of the "Весы" tab finds the Tenso-M scale, and the tab shows it.
        [Fact]
        public void SettingsPage_ScaleSearchFindsAndShowsTheScale()
        {
            // A local server answering as a scale on its own port, reporting 1.5.
            using var scale = new TensoMScaleServer { Weight = 1.5m };
            Put(new ScalesSettings { ConnectionType = ScalesConnectionType.Tcp, TcpAddress = "127.0.0.1", TcpPort = scale.Port });
            // The answer function leaves the search progress dialog (captioned "Поиск подключенных
            // весов") open with None and closes every other dialog with OK, so the found-scale
            // message is recorded.
            RunUi(async () =>
            {
                var page = NewSettingsPage();
                using (Host(page))
                {
                    // Tab index 1 is the scale tab; its scale view is created after the switch, so
                    // the test waits for it.
                    Field<DevExpress.XtraTab.XtraTabControl>(page, "m_tabControl").SelectedIndex = 1;
                    await Until(() => All(page).OfType<SimplePacking.View.OperatorWorkplace.Settings.IScalesSettingsView>().Any());
                    All(page).OfType<DevExpress.XtraEditors.SimpleButton>().Single(x => x.Text == "Найти весы").PerformClick();
                    // The search ends when the view's ScaleId equals the GUID of the scale plugin
                    // used below.
                    await Until(() => All(page).OfType<SimplePacking.View.OperatorWorkplace.Settings.IScalesSettingsView>().Single().ScaleId
                        == Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString());
                }
            }, form => form.Text == "Поиск подключенных весов" ? DialogResult.None : DialogResult.OK);
            Assert.Contains(m_messages, x => x.Contains("Обнаружены весы Тензо-М."));
        }

        private static List<CheckBox> Boxes(Control c) => All(c).OfType<CheckBox>().ToList();
        private static List<ComboBox> Combos(Control c) => All(c).OfType<ComboBox>().ToList();
        /// <summary>
        /// Depth-first, pre-order: each control comes before its own children, then the next
        /// sibling follows.
        /// </summary>
        private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        // A project that cannot be loaded (missing file, or a package whose token is
        // not valid for this device) is refused with a message, and the saved project stays.
        [Fact]
        public void LoadingProject_MissingOrUnlicensed_IsRefusedWithMessage()
        {
            // This stored file name must still be there after both failed loads.
            Put(new SpbProjectSettings { SpbFileName = "saved.spb" });
            var package = Path.Combine(OperatorTestApplicationData.Directory, "unlicensed.spb");
            // A package with a project file and an unreadable token, so the load fails at token
            // validation and not on a missing file.
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry("project.xml", "<SimplePackingProject />");
                zip.AddEntry("token.dat", "not a token");
                zip.Save(package);
            }

            RunUi(async () =>
            {
                var page = NewSettingsPage();
                using (Host(page))
                {
                    // The two loads run one after another; each failure shows one message box,
                    // which the timer records.
                    await page.LoadProjectAsync(Path.Combine(OperatorTestApplicationData.Directory, "missing.spb"));
                    await page.LoadProjectAsync(package);
                }
            });

            // Exactly two messages, in load order; the expected texts come from the same error
            // translator the page uses, so the test does not depend on their wording.
            Assert.Equal(2, m_messages.Count);
            Assert.Contains(SimplePacking.Presenter.OperatorWorkplace.ErrorHandling.ErrorTranslator.Translate(
                SpbFileProjectNotFoundError.Instance).Message, m_messages[0]);
            Assert.Contains(SimplePacking.Presenter.OperatorWorkplace.ErrorHandling.ErrorTranslator.Translate(
                new SimplePacking.Model.Common.Services.Signing.SigningTokenValidationError(new Exception())).Message, m_messages[1]);
            // Neither failed load replaced the stored project file name.
            var saved = m_fixture.Services.GetRequiredService<ISettingsService>().GetSettingsAsync<SpbProjectSettings>().GetAwaiter().GetResult().Value;
            Assert.Equal("saved.spb", saved.SpbFileName);
        }

        // The About page shows the device code and the program version.
        [Fact]
        public void AboutPage_ShowsDeviceCodeAndVersion()
        {
            RunUi(async () =>
            {
                var page = new InfoControlEx(
                    m_fixture.Services.GetRequiredService<SimplePacking.Model.OperatorWorkplace.Services.Signing.IDeviceCodeProvider>(),
                    m_fixture.Services.GetRequiredService<IApplicationData>());
                using (Host(page))
                {
                    page.Initialize();
                    // Single requires the page to have exactly one text box, the one holding the
                    // device code.
                    var code = All(page).OfType<TextBox>().Single();
                    await Until(() => code.Text.Length > 0);
                    // The expected code comes from the same provider the page uses.
                    var expected = await m_fixture.Services.GetRequiredService<SimplePacking.Model.OperatorWorkplace.Services.Signing.IDeviceCodeProvider>().GetDevideCodeAsync(CancellationToken.None);
                    Assert.Equal(expected, code.Text);
                    Assert.Contains(All(page).OfType<Label>(), x => x.Text.StartsWith("Версия программы: "));
                }
            });
        }

        // A stable weight from the scale goes through the weight processor; the
        // portion label reaches the printer, the journal gets a record and the counters move.
        [Fact]
        public void SingleMode_StableWeightFromScale_PrintsPortion()
        {
            // The scale starts at zero with a stable reading, so nothing is registered until the
            // weight changes.
            using var scale = new TensoMScaleServer { Weight = 0m, Stable = true };
            Put(new ScalesSettings
            {
                UseScales = true,
                ScaleId = Melvania.ScaleLib.ScalePlugins.Tenso_M.Scale.Guid.ToString(),
                ConnectionType = ScalesConnectionType.Tcp,
                TcpAddress = "127.0.0.1",
                TcpPort = scale.Port
            });
            // Minimum weight 0.1 and tolerance 0.005 for the weight processor.
            Put(new WeightProcessorSettings { UseWeightProcessor = true, WeightProcessorType = WeightProcessorTypes.BizerbaLike, MinWeight = 0.1m, Tolerance = 0.005m });
            var project = MakeProject();

            RunUi(async () =>
            {
                var page = NewSingleMode();
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    // The first reading must have arrived, so the later change to 1.5 is seen as a
                    // new stable weight.
                    await Until(() => page.LastKnownWeightInfo != null);
                    int jobs = Jobs;
                    scale.Weight = 1.5m;
                    // One stable weight gives one journal record and one label, both counted from
                    // the job count taken before the change.
                    await Until(() => Journal().Length == 1 && Jobs == jobs + 1);
                    // The third semicolon-separated field of a journal record holds the operation
                    // name.
                    Assert.Equal("Print", Journal()[0].Split(';')[2]);
                    Assert.Equal(1m, project.PortionCount.Value);
                    Assert.Equal(1m, project.GetOrCreateCountersForProduct(1).Single().Value);
                    Assert.Equal(1.5m, Field<WorkStatus>(page, "m_workStatus").CurrentPallet.CurrentBox.GrossWeight);
                    // Deinitialize runs before the host form is disposed, while the page is still
                    // shown.
                    page.Deinitialize();
                }
            });
        }

        // Boxes close by the product's portion count and pallets by its box count,
        // each with its label and journal record.
        [Fact]
        public void SingleMode_BoxAndPalletCloseByCount()
        {
            var project = MakeProject();
            RunUi(async () =>
            {
                var page = NewSingleMode();
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    await Task.Delay(300);
                    int start = Jobs;
                    // Running job totals after each click: 1 portion label; 2 more (portion, box
                    // of 2); 1 more; 3 more (portion, second box, pallet of 2 boxes): 1, 3, 4, 7.
                    int[] expected = { 1, 3, 4, 7 };
                    for (int i = 0; i < 4; i++)
                    {
                        Field<DevExpress.XtraEditors.SimpleButton>(page, "sbttnPortion").PerformClick();
                        await Until(() => Jobs == start + expected[i]);
                    }
                    await Until(() => Journal().Length == 7);
                    Assert.Equal(new[] { "Print", "Print", "CloseBox", "Print", "Print", "CloseBox", "ClosePallet" },
                        Journal().Select(x => x.Split(';')[2]).ToArray());
                    var registrator = Field<Registrator>(page, "m_registrator");
                    Assert.Equal(1, registrator.PalletCount);
                    // After the second box has gone into the closed pallet, the registrator holds
                    // one pallet and no box.
                    Assert.Equal(0, registrator.BoxCount);
                    Assert.Equal(2m, project.BoxCounters.Single().Value);
                    Assert.Equal(2, Field<WorkStatus>(page, "m_workStatus").Pallets.Single().BoxCount);
                    page.Deinitialize();
                }
            });
        }

        // The last label is repeated (as many copies as asked), and the last
        // portion is cancelled after the operator confirms.
        [Fact]
        public void SingleMode_RepeatAndCancelLast()
        {
            // Without the count columns no box or pallet closes, so the journal holds only the
            // three records below.
            var project = MakeProject(withCounts: false);
            RunUi(async () =>
            {
                var page = NewSingleMode();
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    await Task.Delay(300);
                    int start = Jobs;
                    Field<DevExpress.XtraEditors.SimpleButton>(page, "sbttnPortion").PerformClick();
                    await Until(() => Jobs == start + 1);

                    // Switched on only after the first label, so the first print did not ask for
                    // copies.
                    SimplePackingDesktop.Settings.Instance.AskNumberOfCopies = true;
                    // The repeat asks for the number of copies; the answer function sets 2, so two
                    // more labels make start + 3.
                    await (Task)Call(page, "RepeatCommandAsync");
                    await Until(() => Jobs == start + 3);

                    // The cancel asks for confirmation, which the answer function answers with
                    // Yes; its text is checked after the run.
                    Field<DevExpress.XtraEditors.SimpleButton>(page, "sbttnCancel").PerformClick();
                    await Until(() => Journal().Length == 3);
                    Assert.Equal(new[] { "Print", "Repeat", "Cancel" }, Journal().Select(x => x.Split(';')[2]).ToArray());
                    Assert.Null(Field<Registrator>(page, "m_registrator").Last());
                    Assert.Equal(0, Field<WorkStatus>(page, "m_workStatus").CurrentPallet.CurrentBox.PortionCount);
                    page.Deinitialize();
                }
            }, form =>
            {
                // The copies dialog is recognised by its NumericUpDown and gets 2 with OK; any
                // other dialog gets Yes.
                var spin = All(form).OfType<NumericUpDown>().FirstOrDefault();
                if (spin != null)
                    spin.Value = 2;
                return spin != null ? DialogResult.OK : DialogResult.Yes;
            });
            // Set back here, after Run has returned, as the body may fail before its end.
            SimplePackingDesktop.Settings.Instance.AskNumberOfCopies = false;
            Assert.Contains(m_messages, x => x.Contains("Отменить порцию"));
        }

        // A variable's value below zero is shown as it is, one inside its limits is kept and one outside them is pulled in.
        [Fact]
        public void VariableEditor_ShowsTheValueWithinTheVariablesOwnLimits()
        {
            RunUi(() =>
            {
                // -5 lies between -10 and 10 and is shown unchanged in the editor.
                var negative = new NumericVariable { Name = "Сдвиг", MinValue = -10m, MaxValue = 10m, Value = -5m };
                Assert.Equal(-5m, Field<NumericUpDown>(new VariableEditControl(negative), "nudValue").Value);
                var inside = new NumericVariable { Name = "Партия", MinValue = 5m, Value = 7m };
                Assert.Equal(7m, Field<NumericUpDown>(new VariableEditControl(inside), "nudValue").Value);
                Assert.Equal(7m, inside.Value);
                var below = new NumericVariable { Name = "Смена", MinValue = 5m, Value = 0m };
                // Building the editor alone moves the value 0 up to the minimum 5 on the variable
                // itself.
                new VariableEditControl(below);
                Assert.Equal(5m, below.Value);
                // The body is synchronous but still runs on the loop thread, where the controls
                // are created.
                return Task.CompletedTask;
            });
        }

        // Cancelling a product's first portion puts its counters back.
        [Fact]
        public void SingleMode_CancelOfFirstPortionPutsProductCountersBack()
        {
            var project = MakeProject(withCounts: false);
            RunUi(async () =>
            {
                var page = NewSingleMode();
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    await Task.Delay(300);
                    Field<DevExpress.XtraEditors.SimpleButton>(page, "sbttnPortion").PerformClick();
                    await Until(() => Journal().Length == 1);
                    // The private cancel method is called directly with true; the product's
                    // counter goes from 1 back to 0.
                    Call(page, "CancelCommand", true);
                    Assert.Equal(0m, project.GetOrCreateCountersForProduct(1).Single().Value);
                    page.Deinitialize();
                }
            });
        }

        // Scans select operator, product, template and tara and
        // run the commands; an unknown code is refused; once the page is left the scanner is released.
        [Fact]
        public void SingleMode_ScannerSelectsAndCommands()
        {
            // The scanner port in the registry points at an empty text file, and the page reads
            // each appended line as one scan.
            var scans = Path.Combine(OperatorTestApplicationData.Directory, $"scans-{Guid.NewGuid():N}.txt");
            File.WriteAllText(scans, string.Empty);
            Registry.SetValue(SimplePackingDesktop.Program.RegistryKeyName, "CurrentBSScannerSerialPort", scans);
            SimplePackingDesktop.Settings.Instance.IsUseScanner = true;
            var project = MakeProject(withCounts: false);
            // One code per line, appended so earlier scans stay in the file.
            void Scan(string code) => File.AppendAllText(scans, code + "\n");

            RunUi(async () =>
            {
                var page = NewSingleMode();
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    await Task.Delay(500);
                    // The second operator's code; the next two scans choose product 2 by its
                    // identifier and container 2 by its code as portion tara.
                    Scan("OP0002");
                    await Until(() => (string)project.SelectedOperator["Name"] == "Петров");
                    Scan("4600000000024");
                    await Until(() => (string)project.SelectedProduct["Name"] == "Эдам");
                    Scan("T2");
                    await Until(() => project.SelectedPortionTara != null && (int)project.SelectedPortionTara["Id"] == 2);
                    Scan("BR0001");
                    Scan("CMD000003");
                    Scan("NOTHING");
                    // The unknown code "NOTHING" gives the only message of this test.
                    await Until(() => m_messages.Count == 1);

                    int start = Jobs;
                    Field<DevExpress.XtraEditors.SimpleButton>(page, "sbttnPortion").PerformClick();
                    await Until(() => Jobs == start + 1);
                    // The first command code closes the box and the second closes the pallet; with
                    // the portion, that makes three labels after start.
                    Scan("CMD000001");
                    await Until(() => Journal().Any(x => x.Contains(";CloseBox;")));
                    Scan("CMD000002");
                    await Until(() => Journal().Any(x => x.Contains(";ClosePallet;")));
                    Assert.Equal(start + 3, Jobs);

                    page.Deinitialize();
                    // Once the page is deinitialized this scan changes nothing, and the page timer
                    // is found stopped.
                    Scan("OP0001");
                    await Task.Delay(500);
                    Assert.Equal("Петров", (string)project.SelectedOperator["Name"]);
                    Assert.False(Field<System.Windows.Forms.Timer>(page, "timer").Enabled);
                }
            });
            SimplePackingDesktop.Settings.Instance.IsUseScanner = false;
            Assert.Contains("Неверный штрих-код", m_messages.Single());
        }

        // In comparator mode only a net weight within target ± tolerance is
        // registered; a minimum weight refuses lighter portions with a message.
        [Fact]
        public void SingleMode_OutOfRangeWeightsAreRefused()
        {
            var project = MakeProject(withCounts: false);
            var products = project.DataSet.Tables["Products"];
            // Target 1.0 and tolerance 0.05 on both products give an accepted net range of 0.95 to
            // 1.05.
            products.Columns.Add("SPTargetWeightField", typeof(decimal));
            products.Columns.Add("SPToleranceField", typeof(decimal));
            foreach (DataRow row in products.Rows)
            {
                row["SPTargetWeightField"] = 1.0m;
                row["SPToleranceField"] = 0.05m;
            }
            // A product-level minimum of 0.5 for the portion weight.
            project.PortionVariables.Add(new NumericVariable { Name = "Минимальный вес", Scope = VariableScope.Nomenclature, Value = 0.5m });
            SimplePackingDesktop.Settings.Instance.ComparatorMode = true;

            RunUi(async () =>
            {
                var page = NewSingleMode();
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    await Task.Delay(300);
                    var registrator = Field<Registrator>(page, "m_registrator");
                    // 1.2 is above the range and 0.4 is below the minimum; neither registers a
                    // portion, and 0.4 shows the only message.
                    Call(page, "RegisterPortionCommand", 1.2m);
                    Call(page, "RegisterPortionCommand", 0.4m);
                    await Task.Delay(500);
                    Assert.Equal(0, registrator.PortionCount);
                    Call(page, "RegisterPortionCommand", 1.03m);
                    await Until(() => registrator.PortionCount == 1);
                    // 1.03 minus the 0.010 portion tara gives the 1.02 net weight now on the
                    // pallet.
                    Assert.Equal(1.02m, Field<WorkStatus>(page, "m_workStatus").CurrentPallet.NetWeight);
                    page.Deinitialize();
                }
            });
            SimplePackingDesktop.Settings.Instance.ComparatorMode = false;
            Assert.Contains("меньше чем", m_messages.Single());
        }

        // Group printing of N labels in order, boxes and pallets closed by
        // count; a pause keeps the rest, which a resume prints; a scanned identifier selects the
        // product, and while printing that stop asks first; No keeps the batch's product.
        [Fact]
        public void GroupMode_PrintsBatchWithBoxesAndPallets_PauseResumeAndStop()
        {
            var scans = Path.Combine(OperatorTestApplicationData.Directory, $"scans-{Guid.NewGuid():N}.txt");
            File.WriteAllText(scans, string.Empty);
            Registry.SetValue(SimplePackingDesktop.Program.RegistryKeyName, "CurrentBSScannerSerialPort", scans);
            SimplePackingDesktop.Settings.Instance.IsUseScanner = true;
            // Captured by the answer function and read at each dialog, so changing it later
            // changes the answer to the next dialog.
            var answer = DialogResult.No;
            var project = MakeProject();
            RunUi(async () =>
            {
                var page = new GroupModeControl(m_fixture.Services.GetRequiredService<Microsoft.Extensions.Logging.ILogger<GroupModeControl>>());
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    await Task.Delay(300);
                    var play = Field<DevExpress.XtraEditors.SimpleButton>(page, "simpleButtonPlayPause");
                    // Four labels with boxes of 2 and pallets of 2 boxes give 4 portions, 2 boxes
                    // and 1 pallet: 7 jobs.
                    Field<NumericUpDown>(page, "nudValue").Value = 4;
                    int start = Jobs;
                    play.PerformClick();
                    await Until(() => Jobs == start + 7 && Field<CurrentState>(page, "_state") == CurrentState.Stopped);
                    Assert.Equal(new[] { "Success", "Success", "Box", "Success", "Success", "Box", "Container" },
                        Journal().Select(x => x.Split(';')[2]).ToArray());

                    // The product's portion and box counts keep closing boxes and pallets meanwhile.
                    Field<NumericUpDown>(page, "nudValue").Value = 40;
                    // Records before this run are skipped, so Printed counts only the portions of
                    // the 40-label batch.
                    int journalled = Journal().Length;
                    int Printed() => Journal().Skip(journalled).Count(x => x.Contains(";Success;"));
                    play.PerformClick();
                    await Until(() => Printed() >= 2);
                    // A second click on the same button pauses the batch.
                    play.PerformClick();
                    Assert.Equal(CurrentState.Paused, Field<CurrentState>(page, "_state"));
                    await Task.Delay(500);
                    // The job count stays the same over 500 ms while paused, so no label printed
                    // during the pause.
                    int paused = Jobs;
                    await Task.Delay(500);
                    Assert.Equal(paused, Jobs);
                    // The rest stays queued: with 3 already printed, 37 remain.
                    Assert.Equal(40 - Printed(), Field<int>(page, "m_needToPrintLabels"));
                    play.PerformClick();
                    await Until(() => Printed() == 40 && Field<CurrentState>(page, "_state") == CurrentState.Stopped);

                    // While the batch is stopped, scanning product 2's identifier switches product
                    // without any dialog.
                    File.AppendAllText(scans, "4600000000024\n");
                    await Until(() => (string)project.SelectedProduct["Name"] == "Эдам");
                    Assert.Empty(m_messages);
                    start = Jobs;
                    play.PerformClick();
                    await Until(() => Jobs > start);
                    // While printing, scanning product 1 asks "Сменить номенклатуру?"; the answer
                    // No pauses the batch and keeps product 2 in the project and the combo box.
                    File.AppendAllText(scans, "4600000000017\n");
                    await Until(() => m_messages.Count == 1);
                    await Task.Delay(300);
                    Assert.Equal(CurrentState.Paused, Field<CurrentState>(page, "_state"));
                    Assert.Equal("Эдам", (string)project.SelectedProduct["Name"]);
                    Assert.Equal("Эдам", Field<ComboBox>(page, "cbProducts").Text);
                    // From here on the same dialog is answered Yes: the batch resumes, the scan
                    // asks again and Yes stops it and selects product 1.
                    answer = DialogResult.Yes;
                    play.PerformClick();
                    File.AppendAllText(scans, "4600000000017\n");
                    await Until(() => m_messages.Count == 2 && Field<CurrentState>(page, "_state") == CurrentState.Stopped);
                    Assert.Equal("Гауда", (string)project.SelectedProduct["Name"]);
                    Assert.All(m_messages, x => Assert.Contains("Сменить номенклатуру?", x));

                    // The page left while a label prints: the label is journalled and the batch ends without failing (the
                    // loop the play button awaits, awaited here, as Mono drops what an async handler throws; a print to the
                    // local printer may also end at once, so the page is left at whichever print first waits).
                    int before = Journal().Length;
                    // The state and remaining count are set directly and the private loop is
                    // started, so the test holds its Task and can await it after Deinitialize.
                    typeof(GroupModeControl).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, CurrentState.Started);
                    typeof(GroupModeControl).GetField("m_needToPrintLabels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, 4);
                    var printing = (Task)Call(page, "PrintingThreadAsync", Call(page, "MakePrintingThreadParameters"));
                    page.Deinitialize();
                    // Awaiting here surfaces any exception the loop throws; the journal must have
                    // grown and the state must have left Started.
                    await printing;
                    Assert.True(Journal().Length > before);
                    Assert.NotEqual(CurrentState.Started, Field<CurrentState>(page, "_state"));
                }
            }, form => answer);
            SimplePackingDesktop.Settings.Instance.IsUseScanner = false;
        }

        // The products page prints the chosen product's labels, journals them in its
        // own file and saves the counters when asked to.
        [Fact]
        public void ProductsPage_PrintsChosenProductAndSavesCounters()
        {
            // Counter saving is on for this page, so its saved state can be read back after the
            // run.
            SimplePackingDesktop.Settings.Instance.IsProductModeSaveCounters = true;
            var project = MakeProject();
            RunUi(async () =>
            {
                var page = new ProductsModeControl(m_fixture.Services.GetRequiredService<Microsoft.Extensions.Logging.ILogger<ProductsModeControl>>());
                using (Host(page))
                {
                    page.AttachProject(project);
                    page.Initialize();
                    // Index 1 is the second product, whose name every journal line must carry.
                    All(page).OfType<ListBox>().Single().SelectedIndex = 1;
                    int start = Jobs;
                    // Three labels are printed and awaited: three jobs.
                    await page.PrintAsync(3);
                    Assert.Equal(start + 3, Jobs);
                    // The page left while a label prints: that label is journalled and the run ends there (at whichever
                    // print first waits, as a print to the local printer may end at once).
                    var printing = page.PrintAsync(3);
                    // The page is left while the second run of three is still printing.
                    page.Deinitialize();
                    await printing;
                }
            });
            SimplePackingDesktop.Settings.Instance.IsProductModeSaveCounters = false;
            var journal = Journal(SimplePackingDesktop.Settings.Instance.ProductsPrintModeLogFileName);
            // Three records from the first run plus one to three from the second give between 4
            // and 6.
            Assert.InRange(journal.Length, 4, 6);
            Assert.All(journal, x => Assert.Contains(";Эдам;", x));
            // A second project built the same way and given the same name reads back the counters
            // the page saved.
            var copy = MakeProject();
            copy.Name = project.Name;
            new StateSaver(copy, StateSaverMode.Products).LoadState();
            // The saved counter of product 2 equals the number of journalled labels.
            Assert.Equal(journal.Length, copy.GetOrCreateCountersForProduct(2).Single().Value);
        }
    }
}
