/*
 * Builds the main window: a hamburger accordion menu on the left switches the pages of a
 * navigation frame, and each page is one of the mode, report, settings or info controls created in
 * the constructor. Only one page is live at a time, tracked in m_currentControl; the three Show*
 * methods deinitialize the previous control, select the new page and initialize the new control,
 * while disabling the form until they finish. Pages that need a project ask the project provider
 * service first and stay on the current page if that fails. On load the form opens the settings
 * page, runs service initialization, optionally loads a project named on the command line, and
 * then checks for a newer version, downloading and starting the installer if the user agrees. A
 * menu item toggles a borderless full-screen kiosk window.
 */
using DevExpress.XtraSplashScreen;
using FluentResults;
using HonestSign.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using DevExpress.XtraBars.FluentDesignSystem;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.ForProject;
using SpCommon.Dialogs;
using SpCommon.Services;
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Tabbed;
using DevExpress.XtraSplashScreen;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services.ForProject;
using SimplePacking.Model.OperatorWorkplace.Services;
using DevExpress.XtraBars.Navigation;
using SimplePacking.Presenter.OperatorWorkplace;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.View.OperatorWorkplace;
using DevExpress.XtraBars.FluentDesignSystem;
using System.Net.NetworkInformation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Model.OperatorWorkplace.Services.Signing;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using SimplePackingDesktop.Controls;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Filtering;
using Microsoft.Extensions.Hosting;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using SimplePacking.Presenter.OperatorWorkplace;
using SimplePacking.View.OperatorWorkplace;
using SimplePacking.Presenter.Base;

namespace SimplePackingDesktop
{
    public partial class FluentMainForm : FluentDesignForm
    {
        private InfoControlEx m_infoControl;
        private XtraSettingsControl m_settingsControl;
        private GroupModeControl m_groupModeControl;
        private SingleModeControlEx m_singleModeControl;
        private ProductsModeControl m_productsModeControl;
        private AggregationReportsControl m_aggregationReportsControl;
        private UtilisationReportsControl m_utilisationReportsControl;
        private DropoutReportsControl m_dropoutReportsControl;
        private IntroduceGoodsControl m_introduceGoodsControl;
        private ReceiptControl m_receiptControl;
        private StatisticControl m_statisticByProjectControl;
        /// <summary>
        /// The control whose page is shown and initialized; every page switch and form closing
        /// calls Deinitialize on it, so it must be kept in step with navigationFrame.SelectedPage.
        /// </summary>
        private IBaseControl? m_currentControl = null;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger _logger;
        private readonly ILoggerFactory _loggerFactory;

        /// <summary>
        /// Queried once in FluentMainForm_Load for the latest available version, and also handed to
        /// the download dialog.
        /// </summary>
        private readonly UpdatesService m_updatesService = new UpdatesService("SimplePackingDesktop");


        public FluentMainForm(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            _loggerFactory = _serviceProvider.GetRequiredService<ILoggerFactory>();
            _logger = _loggerFactory.CreateLogger<FluentMainForm>();

            // The splash screen stays up while InitializeComponent runs and all page controls are
            // built, and is closed at the end of this constructor.
            SplashScreenManager.ShowForm(typeof(SplashScreen));

            InitializeComponent();

            m_singleModeControl = new SingleModeControlEx
                (
                    _serviceProvider.GetRequiredService<ISettingsService>(),
                    _serviceProvider.GetRequiredService<IScalesFactory>(),
                    _serviceProvider.GetRequiredService<IWeightProcessorFactory>(),
                    _loggerFactory
                );
            m_groupModeControl = new GroupModeControl(_loggerFactory.CreateLogger<GroupModeControl>());
            m_productsModeControl = new ProductsModeControl(_loggerFactory.CreateLogger<ProductsModeControl>());


            m_settingsControl = new XtraSettingsControl
                (
                    _serviceProvider.GetRequiredService<IScalesDetector>(),
                    _serviceProvider.GetRequiredService<ISettingsService>(),
                    _serviceProvider.GetRequiredService<IPresentersFactory>(),
                    _serviceProvider.GetRequiredService<ISpbProjectLoaderService>(),
                    _loggerFactory.CreateLogger<XtraSettingsControl>(),
                    _loggerFactory
                );

            m_infoControl = new InfoControlEx(
                _serviceProvider.GetRequiredService<IDeviceCodeProvider>(),
                _serviceProvider.GetRequiredService<IApplicationData>());



            m_aggregationReportsControl = new AggregationReportsControl();
            m_utilisationReportsControl = new UtilisationReportsControl();
            m_dropoutReportsControl = new DropoutReportsControl();
            m_introduceGoodsControl = new IntroduceGoodsControl();
            m_receiptControl = new ReceiptControl();
            m_statisticByProjectControl = new StatisticControl();

            // The order of AddPage calls fixes the Pages indices used below: 0 single, 1 group, 2
            // products, 3 to 8 the six report and statistics controls, 9 settings, 10 info.
            // Reordering these lines requires updating every index.
            navigationFrame.AddPage(m_singleModeControl);
            navigationFrame.AddPage(m_groupModeControl);
            navigationFrame.AddPage(m_productsModeControl);
            navigationFrame.AddPage(m_aggregationReportsControl);
            navigationFrame.AddPage(m_utilisationReportsControl);
            navigationFrame.AddPage(m_dropoutReportsControl);
            navigationFrame.AddPage(m_introduceGoodsControl);
            navigationFrame.AddPage(m_receiptControl);
            navigationFrame.AddPage(m_statisticByProjectControl);
            navigationFrame.AddPage(m_settingsControl);
            navigationFrame.AddPage(m_infoControl);

            // Index 9 is the settings page; it is marked current here but not initialized, because
            // FluentMainForm_Load calls ShowBaseControl for it, which first deinitializes and then
            // initializes it.
            navigationFrame.SelectedPage = navigationFrame.Pages[9];
            m_currentControl = m_settingsControl;

            // These handlers are async lambdas, so they return to the message loop at the first
            // await; the Show* methods disable the form meanwhile so another click cannot start a
            // second switch.
            accordionControlElement_SingleMode.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[0], m_singleModeControl);
            };

            accordionControlElement_GroupMode.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[1], m_groupModeControl);
            };

            // The products page goes through ShowProjectBaseControl, which adds the subscription
            // checks the other project pages do not have.
            accordionControlElement_ProductsMode.Click += async (sender, args) =>
            {
                await ShowProjectBaseControl(navigationFrame.Pages[2], m_productsModeControl);
            };



            accordionControlElement_aggregationsReport.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[3], m_aggregationReportsControl);
            };

            accordionControlElement_utilisationReports.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[4], m_utilisationReportsControl);
            };

            accordionControlElement_dropoutReports.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[5], m_dropoutReportsControl);
            };

            accordionControlElement_introduceGoods.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[6], m_introduceGoodsControl);
            };

            accordionControlElement_receiptControl.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[7], m_receiptControl);
            };

            accordionControlElement_statisticByProject.Click += async (sender, args) =>
            {
                await ShowHonestSignControl(navigationFrame.Pages[8], m_statisticByProjectControl);
            };


            // Settings and About need no project, so they switch synchronously through
            // ShowBaseControl.
            accordionControlElement_Settings.Click += (sender, args) =>
            {
                ShowBaseControl(navigationFrame.Pages[9], m_settingsControl);
            };

            accordionControlElement_About.Click += (sender, args) =>
            {
                ShowBaseControl(navigationFrame.Pages[10], m_infoControl);
            };

            SplashScreenManager.CloseForm();
        }

        /// <summary>
        /// Parameterless constructor kept for the designer; at run time it throws after building
        /// the layout, so the application must use the IServiceProvider overload.
        /// </summary>
        public FluentMainForm()
        {
            InitializeComponent();
            if (!DesignMode)
                throw new InvalidOperationException("This ctor is only for desing mode");
        }

        /// <summary>
        /// Switches to a page that needs a project with a valid subscription. The project is
        /// fetched first; a failed result shows its errors, a project that cannot execute shows the
        /// expiry message, and in both cases the current page and control are left untouched. A
        /// project close to expiry only shows a warning and the switch continues.
        /// </summary>
        private async Task ShowProjectBaseControl(INavigationPage page, IProjectBaseControl projectBaseControl)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Enabled = false;

            try
            {
                var result = await _serviceProvider.GetRequiredService<ISpbProjectProviderService>()
                    .GetSpbProjectAsync();

                if (result.IsFailed)
                {
                    result.ShowErrors(this);
                    return;
                }

                if (!result.Value.CanExecute())
                {
                    this.ShowSubscriptionExpired();
                    return;
                }

                if (result.Value.GetIsAboutToBeExpired())
                {
                    this.ShowIsAboutToBeExpiredMessage(result.Value.ExpiresAt);
                }

                // Reached only when the project checks passed; from here the old control is torn
                // down before the new one is attached, so at most one control is initialized at a
                // time.
                accordionControl.AllowItemSelection = true;

                if (m_currentControl is not null)
                {
                    m_currentControl.Deinitialize();
                    m_currentControl = null;
                }

                navigationFrame.SelectedPage = page;
                m_currentControl = projectBaseControl;

                // The project must be attached before Initialize so the control starts with it.
                projectBaseControl.AttachProject(result.Value.Project);
                projectBaseControl.Initialize();
            }
            finally
            {
                // Runs on early returns and exceptions too, so a failed project load never leaves
                // the form disabled with a wait cursor.
                this.Cursor = Cursors.Default;
                this.Enabled = true;
            }
        }


        /// <summary>
        /// Same switching sequence as the project variant, for pages that need no project or Honest
        /// Sign session; the parameter name aside, it accepts any IBaseControl.
        /// </summary>
        private void ShowBaseControl(INavigationPage page, IBaseControl projectBaseControl)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Enabled = false;

            try
            {
                accordionControl.AllowItemSelection = true;

                if (m_currentControl is not null)
                {
                    m_currentControl.Deinitialize();
                    m_currentControl = null;
                }

                navigationFrame.SelectedPage = page;
                m_currentControl = projectBaseControl;
                projectBaseControl.Initialize();
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Switches to a page that needs both the Honest Sign object from Program and the current
        /// project. Unlike ShowProjectBaseControl it stops only when the project fetch fails and
        /// does not check the subscription.
        /// </summary>
        private async Task ShowHonestSignControl(INavigationPage page, IHonestSignControl honestSignControl)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Enabled = false;

            try
            {
                var result = await _serviceProvider.GetRequiredService<ISpbProjectProviderService>()
                    .GetSpbProjectAsync();

                if (result.IsFailed)
                {
                    result.ShowErrors(this);
                    return;
                }

                accordionControl.AllowItemSelection = true;

                if (m_currentControl is not null)
                {
                    m_currentControl.Deinitialize();
                    m_currentControl = null;
                }

                navigationFrame.SelectedPage = page;
                m_currentControl = honestSignControl;
                // Both attachments come before Initialize, in this order, so the control has its
                // Honest Sign object and project when it starts.
                honestSignControl.AttachHonestSign(Program.HonestSign);
                honestSignControl.AttachProject(result.Value.Project);
                honestSignControl.Initialize();
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Shuts down in order: clears the fonts service, deinitializes whichever page is live,
        /// then logs the stop.
        /// </summary>
        private void FluentMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Program.FontsService.Clear();
            m_currentControl?.Deinitialize();
            _logger.LogInformation("Stop application");
        }

        /// <summary>
        /// Async void event handler: everything after the first await runs later on the UI thread,
        /// and an exception outside the try block below is not caught here.
        /// </summary>
        private async void FluentMainForm_Load(object sender, EventArgs e)
        {
            // Initializes the settings page selected in the constructor before service
            // initialization and the command-line project load run.
            ShowBaseControl(navigationFrame.Pages[9], m_settingsControl);
            await ServiceProviderExtensions.InitializeAsync(ServiceLocator.ServiceProvider, CancellationToken.None);

            // On primary screens 1024 pixels wide or less the menu starts minimized to leave room
            // for the page.
            if (Screen.PrimaryScreen.Bounds.Width <= 1024)
            {
                accordionControl.OptionsMinimizing.State = AccordionControlState.Minimized;
            }

            


            accordionControl.CollapseAll();

            // Runs after service initialization so the settings and loader services are ready.
            await LoadProjectFromArgs();

            var latestInfo = await m_updatesService.GetLatestAvailableVersionAsync();

            // No version information means the update check is skipped silently.
            if (!latestInfo.HasValue)
                return;

            var executingVersion = Assembly.GetExecutingAssembly()!.GetName()!.Version;

            // Compares Version objects, so a latest 1.3.0 against a running 1.2.5 continues to the
            // prompt, while an equal or older latest version stops here.
            if (latestInfo!.Value.Item1! <= executingVersion)
                return;

            // ToString(3) shows three version components in the prompt, such as 1.3.0; any answer
            // other than Yes keeps the running version.
            if (XtraMessageBox.Show(this, $@"Доступная новая версия {latestInfo.Value.Item1.ToString(3)}
Выполнить обновление?", "Доступно обновление", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                string downloadFile;
                // The dialog downloads the installer. A non-OK result with a download error is
                // rethrown into the catch below; a non-OK result without one, such as a cancel,
                // ends quietly.
                using (var md = new DowloadingProgressDialog(latestInfo.Value.Item2, m_updatesService))
                {
                    var res = md.ShowDialog();
                    if (res != DialogResult.OK)
                    {
                        if (md.DownloadingError != null)
                            throw new Exception("Download MSI Exception", md.DownloadingError);
                        return;
                    }

                    downloadFile = md.DownloadedFile!;
                }

                // Starts the downloaded installer and exits, so the running files can be replaced.
                m_updatesService.RunInstallProcess(downloadFile!);

                Application.Exit();
            }
            catch (Exception exc)
            {
                // Any failure in download or install start ends here with a message to the user
                // and the application keeps running.
                XtraMessageBox.Show(this, @"Не удалось выполнить обновление.
Посетите https://vendor.example для ручной загрузки обновления", "Ошибка", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Loads the project given by the "p" command-line argument. A blank argument, or one equal
        /// to the file name already saved in SpbProjectSettings, does nothing. A failed load shows
        /// its errors and saves nothing.
        /// </summary>
        private async Task LoadProjectFromArgs()
        {
            string projFile = Program.Arguments["p"];
            if (string.IsNullOrWhiteSpace(projFile))
                return;

            var settingsService = _serviceProvider.GetRequiredService<ISettingsService>();
            var spbSettings = (await settingsService.GetSettingsAsync<SpbProjectSettings>()).Value;

            if (spbSettings.SpbFileName == projFile)
                return;

            var result = await _serviceProvider.GetRequiredService<ISpbProjectLoaderService>().LoadSpbProjectAsync(projFile);
            if (result.IsFailed)
            {
                result.ShowErrors(this);
                return;
            }

            // The file name is saved only when the post-load checks pass, so a project that fails
            // them is loaded for this session but not remembered for the next start.
            if (ChecksWhenLoadingTheProjectClass.Check(_loggerFactory))
            {
                spbSettings.SpbFileName = projFile;
                await settingsService.PutSettingsAsync<SpbProjectSettings>(spbSettings);
            }

        }

        /// <summary>
        /// Tracks which of the two window layouts the kiosk item last applied; it starts false
        /// because the designer opens the form maximized with a border.
        /// </summary>
        private bool _isKioskMode = false;
        private void accordionControlElement_KioskMode_Click(object sender, EventArgs e)
        {
            Rectangle screenSize = Screen.FromControl(this).Bounds;
            // Leaves the maximized state first, since Size and Location changes do not take effect
            // on a maximized window.
            WindowState = FormWindowState.Normal;
            if (_isKioskMode)
            {
                _isKioskMode = false;
                FormBorderStyle = FormBorderStyle.Sizable;
                ControlBox = true;
                // Leaving kiosk mode gives a window at 70 percent of the current screen, e.g.
                // 1920x1080 becomes 1344x756, then centers it.
                Size = new Size((int)(screenSize.Width * 0.7), (int)(screenSize.Height * 0.7));
                CenterToScreen();
            }
            else
            {
                _isKioskMode = true;
                // Entering kiosk mode removes border and control box, sizes the window to the
                // whole screen and minimizes the menu to free space.
                FormBorderStyle = FormBorderStyle.None;
                ControlBox = false;
                Size = screenSize.Size;
                Location = new Point(0, 0);
                accordionControl.OptionsMinimizing.State = AccordionControlState.Minimized;
            }
        }

        /// <summary>
        /// Whenever the menu returns to its normal state its width is reset to 350, the width set
        /// in the designer.
        /// </summary>
        private void accordionControl_StateChanged(object sender, EventArgs e)
        {
            if (accordionControl.OptionsMinimizing.State == AccordionControlState.Normal)
            {
                accordionControl.Width = 350;
            }
        }
    }
}
