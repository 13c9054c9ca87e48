/*
 * A settings page with two tabs: a scrolling program page built row by row from a running m_y, and
 * a scales tab whose view comes from the presenter factory. Each option's change handler writes at
 * once to Settings.Instance, the registry or the settings service. The m_loading flag silences
 * those handlers while Initialize fills the controls from saved values, so showing the page writes
 * nothing back. Check boxes that carry a read function in Tag are refreshed generically; the
 * scanner, PLU and printer controls are refreshed one by one. Loading a project goes through the
 * loader service and then a check, and only after both is the file name stored.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bs.UsbScanner;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using HonestSign.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.ForProject;
using SimplePacking.Model.OperatorWorkplace.Services.Printer;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Presenter.Base;
using SimplePacking.Presenter.OperatorWorkplace.Settings;
using SimplePacking.View.Base;
using SimplePacking.View.OperatorWorkplace.Impl.Integration;
using SimplePackingDesktop.Integration;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// The Settings page: the project file to load, the program's own options (printers, scanner,
    /// PLU keyboard, closing, counters, comparator) and the scale settings view in its own tab,
    /// with a button that searches for the scale. Every option is saved as soon as it is changed.
    /// </summary>
    public class XtraSettingsControl : XtraUserControl, IBaseControl
    {
        private readonly IScalesDetector _scalesDetector;
        private readonly ISettingsService _settingsService;
        private readonly IPresentersFactory _presentersFactory;
        private readonly ISpbProjectLoaderService _spbProjectLoaderService;
        private readonly ILogger _logger;
        private readonly ILoggerFactory _loggerFactory;

        private readonly XtraTabControl m_tabControl;
        private readonly XtraTabControlIntegration m_integration;
        private readonly Panel m_page;
        private readonly TextBox m_projectFile;
        private readonly ComboBox m_printerPortion;
        private readonly ComboBox m_printerBox;
        private readonly ComboBox m_printerPallet;
        private readonly CheckBox m_useScanner;
        private readonly ComboBox m_scannerPort;
        private readonly CheckBox m_usePLUKeyboard;
        private readonly ComboBox m_pluKeyboard;
        /// <summary>
        /// True while Initialize sets control values; every handler built by AddComboBox and
        /// AddCheckBox checks it first.
        /// </summary>
        private bool m_loading;
        /// <summary>
        /// The next free y on the program page: AddRow adds 38 and AddCheckBox adds 34.
        /// </summary>
        private int m_y = 15;

        public XtraSettingsControl(IScalesDetector scalesDetector,
                                   ISettingsService settingsService,
                                   IPresentersFactory presentersFactory,
                                   ISpbProjectLoaderService spbProjectLoaderService,
                                   ILogger<XtraSettingsControl> logger,
                                   ILoggerFactory loggerFactory)
        {
            _scalesDetector = scalesDetector;
            _settingsService = settingsService;
            _presentersFactory = presentersFactory;
            _spbProjectLoaderService = spbProjectLoaderService;
            _logger = logger;
            _loggerFactory = loggerFactory;

            Font = new Font("Tahoma", 11F);
            m_tabControl = new XtraTabControl { Dock = DockStyle.Fill };
            var programPage = new XtraTabPage { Text = "Программа" };
            m_tabControl.TabPages.Add(programPage);
            m_page = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            programPage.Controls.Add(m_page);
            Controls.Add(m_tabControl);

            m_projectFile = new TextBox { ReadOnly = true, Size = new Size(400, 26) };
            var loadProject = new SimpleButton { Text = "Загрузить проект...", Size = new Size(200, 30) };
            loadProject.Click += LoadProject_Click;
            // Caption at x 15, text box at x 260, and the button at 260 + 400 + 10 = 670.
            AddRow("Проект", m_projectFile, loadProject);

            // Each printer combo stores the Id of the selected printer, so all three use the same
            // item list and differ only in the saved Id.
            m_printerPortion = AddComboBox("Принтер порции", (s, e) => Settings.Instance.PrinterPortionId = SelectedPrinterId(m_printerPortion));
            m_printerBox = AddComboBox("Принтер ящика", (s, e) => Settings.Instance.PrinterBoxId = SelectedPrinterId(m_printerBox));
            m_printerPallet = AddComboBox("Принтер палеты", (s, e) => Settings.Instance.PrinterPalletId = SelectedPrinterId(m_printerPallet));

            // These two check boxes get no read function, so Initialize sets them explicitly.
            m_useScanner = AddCheckBox("Использовать сканер штрих-кода", x => Settings.Instance.IsUseScanner = x);
            // The scanner port is kept in the registry under Program.RegistryKeyName, not in
            // Settings.
            m_scannerPort = AddComboBox("Порт сканера", (s, e) =>
                Registry.SetValue(Program.RegistryKeyName, "CurrentBSScannerSerialPort", m_scannerPort.Text));
            m_usePLUKeyboard = AddCheckBox("Использовать PLU-клавиатуру", x => Settings.Instance.IsUsedPLUKeyboard = x);
            // The dynamic access reads ID from whatever device object GetUSBDevices returned; with
            // no selection the value is null.
            m_pluKeyboard = AddComboBox("PLU-клавиатура", (s, e) =>
                Settings.Instance.PLUKeyboard = (m_pluKeyboard.SelectedItem as dynamic)?.ID);

            // The read function stored in Tag lets Initialize refresh these check boxes without
            // naming each one.
            AddCheckBox("Печатать по сканеру", x => Settings.Instance.PrintOnScanner = x, () => Settings.Instance.PrintOnScanner);
            AddCheckBox("Быстрое закрытие ящика", x => Settings.Instance.FastBoxClosing = x, () => Settings.Instance.FastBoxClosing);
            AddCheckBox("Быстрое закрытие палеты", x => Settings.Instance.FastPalletClosing = x, () => Settings.Instance.FastPalletClosing);
            AddCheckBox("Сохранять счетчики единичной маркировки", x => Settings.Instance.IsSingleModeSaveCounters = x, () => Settings.Instance.IsSingleModeSaveCounters);
            AddCheckBox("Сохранять счетчики групповой маркировки", x => Settings.Instance.IsGroupModeSaveCounters = x, () => Settings.Instance.IsGroupModeSaveCounters);
            AddCheckBox("Сохранять счетчики маркировки номенклатуры", x => Settings.Instance.IsProductModeSaveCounters = x, () => Settings.Instance.IsProductModeSaveCounters);
            AddCheckBox("Компараторный режим", x => Settings.Instance.ComparatorMode = x, () => Settings.Instance.ComparatorMode);
            AddCheckBox("Запрашивать число копий", x => Settings.Instance.AskNumberOfCopies = x, () => Settings.Instance.AskNumberOfCopies);
            AddCheckBox("Печатать этикетку порции", x => Settings.Instance.IsPrintPortionLabel = x, () => Settings.Instance.IsPrintPortionLabel);

            // The scales page becomes the second tab, index 1, after the program page that was
            // added first.
            m_integration = new XtraTabControlIntegration(m_tabControl, _presentersFactory)
                .AddPage<IScalesSettingsPresenter>("Весы");
            var scalesPage = m_tabControl.TabPages[1];
            var detectScales = new SimpleButton { Text = "Найти весы", Dock = DockStyle.Bottom, Height = 40 };
            detectScales.Click += async (s, e) =>
            {
                await _presentersFactory.CreatePresenter<IScalesAutoDetectPresenter>().RunAsync();
                // A found scale is saved by the search; a new settings view shows it.
                foreach (var view in scalesPage.Controls.OfType<IView>().ToList())
                    view.Close();
                // Only IView controls were closed, so the detect button stays; the new view is
                // integrated before its presenter runs.
                var presenter = _presentersFactory.CreatePresenter<IScalesSettingsPresenter>();
                scalesPage.IntegrateView(presenter.GetView());
                await presenter.RunAsync();
            };
            scalesPage.Controls.Add(detectScales);
        }

        /// <summary>
        /// Puts the caption at x 15 and the controls left to right from x 260 with 10-pixel gaps,
        /// then moves m_y down by 38.
        /// </summary>
        private void AddRow(string caption, params Control[] controls)
        {
            m_page.Controls.Add(new Label { Text = caption, Location = new Point(15, m_y + 4), Size = new Size(240, 24) });
            int x = 260;
            foreach (var control in controls)
            {
                control.Location = new Point(x, m_y);
                m_page.Controls.Add(control);
                x += control.Width + 10;
            }
            m_y += 38;
        }

        private ComboBox AddComboBox(string caption, EventHandler changed)
        {
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(400, 26) };
            // Changes made while m_loading is set are dropped, so filling the items in Initialize
            // does not overwrite saved values.
            comboBox.SelectedIndexChanged += (s, e) =>
            {
                if (!m_loading)
                    changed(s, e);
            };
            AddRow(caption, comboBox);
            return comboBox;
        }

        private CheckBox AddCheckBox(string caption, Action<bool> changed, Func<bool> read = null)
        {
            // The optional read function is kept in Tag, where Initialize looks for it.
            var checkBox = new CheckBox { Text = caption, Location = new Point(15, m_y), Size = new Size(600, 28), Tag = read };
            // Only the new Checked value is passed to the setter.
            checkBox.CheckedChanged += (s, e) =>
            {
                if (!m_loading)
                    changed(checkBox.Checked);
            };
            m_page.Controls.Add(checkBox);
            m_y += 34;
            return checkBox;
        }

        /// <summary>
        /// Returns null for an empty selection or for an item that is not a Printer.
        /// </summary>
        private static string SelectedPrinterId(ComboBox comboBox) => (comboBox.SelectedItem as SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer)?.Id;

        /// <summary>
        /// Shows the saved options again: printers found now, serial ports, USB devices and the project file.
        /// </summary>
        public async void Initialize()
        {
            // Set before any control changes; finally clears it even if a step fails.
            m_loading = true;
            try
            {
                // Only check boxes whose Tag holds a Func<bool> are refreshed here.
                foreach (var checkBox in m_page.Controls.OfType<CheckBox>().Where(x => x.Tag is Func<bool>))
                    checkBox.Checked = ((Func<bool>)checkBox.Tag)();
                m_useScanner.Checked = Settings.Instance.IsUseScanner;
                m_usePLUKeyboard.Checked = Settings.Instance.IsUsedPLUKeyboard;

                m_scannerPort.Items.Clear();
                // Ports are listed as found now; a saved port that is absent is added so it can
                // still appear as selected.
                m_scannerPort.Items.AddRange(SerialPort.GetPortNames().Cast<object>().ToArray());
                var port = Registry.GetValue(Program.RegistryKeyName, "CurrentBSScannerSerialPort", null) as string;
                if (!string.IsNullOrEmpty(port) && !m_scannerPort.Items.Contains(port))
                    m_scannerPort.Items.Add(port);
                // With no saved port, SelectedItem is null and the box stays empty.
                m_scannerPort.SelectedItem = port;

                m_pluKeyboard.Items.Clear();
                // The saved keyboard is selected only if a device with that ID is connected now.
                foreach (var device in USBScanner.GetUSBDevices())
                {
                    m_pluKeyboard.Items.Add(device);
                    if (device.ID == Settings.Instance.PLUKeyboard)
                        m_pluKeyboard.SelectedItem = device;
                }

                var spbSettings = (await _settingsService.GetSettingsAsync<SpbProjectSettings>()).Value;
                m_projectFile.Text = spbSettings.SpbFileName;

                // At a start the page is shown before the main form initializes the services, so the
                // direct printers of the printing settings are read here first.
                await ServiceProviderExtensions.InitializeAsync(ServiceLocator.ServiceProvider, CancellationToken.None);
                var printers = await ServiceLocator.ServiceProvider.GetRequiredService<IPrinterEnumeratorService>()
                    .EnumerablePrintersAsync(CancellationToken.None);
                // The same printer list fills all three combos, and each selects the printer whose
                // Id equals its saved Id, or nothing if there is none.
                foreach (var pair in new[] { (m_printerPortion, Settings.Instance.PrinterPortionId), (m_printerBox, Settings.Instance.PrinterBoxId), (m_printerPallet, Settings.Instance.PrinterPalletId) })
                {
                    pair.Item1.Items.Clear();
                    pair.Item1.Items.AddRange(printers.Cast<object>().ToArray());
                    pair.Item1.SelectedItem = printers.FirstOrDefault(x => x.Id == pair.Item2);
                }
            }
            catch (Exception e)
            {
                // The failing step and every step after it are skipped; controls filled earlier
                // keep their new values.
                _logger.LogError(e, "Failed to show settings");
            }
            finally
            {
                m_loading = false;
            }
        }

        public void Deinitialize()
        {
        }

        private async void LoadProject_Click(object sender, EventArgs e)
        {
            string fileName;
            using (var dialog = new OpenFileDialog { Filter = "Проект SimplePacking (*.spb)|*.spb|Все файлы|*.*" })
            {
                // A cancelled dialog returns before anything is loaded.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                fileName = dialog.FileName;
            }
            await LoadProjectAsync(fileName);
        }

        /// <summary>
        /// Loads the project as FluentMainForm does for "-p": errors are shown translated, and the
        /// file name is saved only when the loading checks pass.
        /// </summary>
        internal async System.Threading.Tasks.Task LoadProjectAsync(string fileName)
        {
            var result = await _spbProjectLoaderService.LoadSpbProjectAsync(fileName);
            // On failure the saved file name and the text box keep the previous project.
            if (result.IsFailed)
            {
                _logger.LogWarning("Project {FileName} has not been loaded", fileName);
                result.ShowErrors(this);
                return;
            }

            // If the check fails, the saved name and the text box still show the previous file.
            if (ChecksWhenLoadingTheProjectClass.Check(_loggerFactory))
            {
                var spbSettings = (await _settingsService.GetSettingsAsync<SpbProjectSettings>()).Value;
                spbSettings.SpbFileName = fileName;
                await _settingsService.PutSettingsAsync<SpbProjectSettings>(spbSettings);
                m_projectFile.Text = fileName;
            }
        }
    }
}
