/*
 * Runs the single-mode packing screen: it shows the loaded project, lets the operator pick product
 * type and operator, and shows live net and gross weight from a scale. AttachProject must come
 * before Initialize, because Initialize reads the project on almost every step. Initialize builds
 * the journal, the optional state saver and the resolver that the formula functions use, fills the
 * combo boxes, and starts the barcode scanner and the scales. It then refreshes the container, box
 * and portion variables and the labels, and starts the timer. Scale readings come in on any
 * thread, are passed to the UI thread, are drawn in the weight labels and are handed to the weight
 * processor. Locking the Windows session sets the pause flag and unlocking clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Bs.ComScanner;
using Melvania.ScaleLib.Scale;
using Common;
using Common.Formula;
using Common.Utils;
using DevExpress.XtraEditors.Controls;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using SimplePackingDesktop.Extentions;
using Message = DevExpress.XtraEditors.XtraMessageBox;

namespace SimplePackingDesktop.Controls
{
    public partial class SingleModeControlEx : DevExpress.XtraEditors.XtraUserControl, HonestSign.Controls.IHonestSignControl
    {
        /// <summary>
        /// Set on the UI thread by each weight event, including a null reading when the event
        /// carries none, so it always reflects the latest event rather than the latest valid
        /// weight.
        /// </summary>
        public Melvania.ScaleLib.Scale.WeightInfo LastKnownWeightInfo { get; private set; }

        private readonly ISettingsService _settingsService;
        private readonly IScalesFactory _scalesFactory;
        private readonly IWeightProcessorFactory _weightProcessorFactory;
        private readonly ILogger _logger;
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Both stay null when the scale settings turn scales off, which is why the weight
        /// processor is only ever called through a null-conditional.
        /// </summary>
        private IScaleControl _scaleControl;
        private IWeightProcessor _weightProcessor;
        private Bs.UsbScanner.USBScanner m_usbScanner = null;
        private PLUKeyboardControl m_pluKeyboardControl = null;

        private const string CLOSE_BOX_CMD = "CMD000001";
        private const string CLOSE_CONTAINER_CMD = "CMD000002";
        private const string REPEAT_LAST_LABEL_CMD = "CMD000003";
        private const string CANCEL_LAST_LABEL_CMD = "CMD000004";

        /// <summary>
        /// Set in Initialize to "workstatus.xml" under the application data folder, and used for
        /// both loads of the work status.
        /// </summary>
        private string m_workStatusFileName = null;
        private string m_aggregationDataFileName = null;
        private Common.Project m_project = null;
        private Common.Journal m_journal = null;
        private HonestSign.HonestSign m_honestSign = null;
        private Common.JournalWriter m_journalWriter = null;
        private Common.StateSaver m_stateSaver = null;
        private Common.Resolver m_resolver = null;
        /// <summary>
        /// Copied from the settings once in Initialize, so later changes to the setting only take
        /// effect after the next Initialize.
        /// </summary>
        private bool m_printOnScanner = false;
        private Common.Registrator m_registrator = null;
        private CommonItemComboBoxItem[] m_products = null;
        private List<CommonItemComboBoxItem> m_productTypes = null;
        private CommonItemComboBoxItem[] m_operators = null;
        private Printer m_printer = null;
        private WorkStatus m_workStatus = null;
        private BsComScanner m_scanner = null;
        private bool m_isPrintingDueWeightProcessor = false;

        /// <summary>
        /// Set on session lock and cleared on unlock by SystemEvents_SessionSwitch.
        /// </summary>
        private bool m_isPause = false;
        private bool m_isTareFromScale = false;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.LabelControl lcProject;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_LoadedProjectName;
        private DevExpress.XtraEditors.LabelControl lcDateTime;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_NowDateTime;
        private System.Windows.Forms.Timer timer;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        private DevExpress.XtraEditors.GroupControl groupControl_MarkingStatus;
        private DevExpress.XtraEditors.GroupControl groupControl_MarkingDataSelectors;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_MarkingDataSelectors;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_MarkingStatus;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_LastPrintedLabel;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Commands;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraEditors.SimpleButton sbttnOperatorRight;
        private DevExpress.XtraEditors.SimpleButton sbttnOperatorLeft;
        private DevExpress.XtraEditors.SimpleButton sbttnProductLeft;
        private DevExpress.XtraEditors.SimpleButton sbttnProductRight;
        private DevExpress.XtraEditors.ComboBoxEdit cbOperators;
        private DevExpress.XtraEditors.ComboBoxEdit cbProducts;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_MarkingDataSelectors;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraEditors.Controls.ImageSlider imageSlider1;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraEditors.SimpleButton sbttnPause;
        private DevExpress.XtraEditors.SimpleButton sbttnWorkStatus;
        private DevExpress.XtraEditors.SimpleButton sbttnVariablesAndCounters;
        private DevExpress.XtraEditors.SimpleButton sbttnRepeate;
        private DevExpress.XtraEditors.SimpleButton sbttnCancel;
        private DevExpress.XtraEditors.SimpleButton sbttnPallet;
        private DevExpress.XtraEditors.SimpleButton sbttnBox;
        private DevExpress.XtraEditors.SimpleButton sbttnPortion;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        private DevExpress.XtraLayout.LayoutControl layoutControl8;
        private DevExpress.XtraEditors.LabelControl lblBoxInfo_WeightNet;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraLayout.LayoutControl layoutControl5;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private DevExpress.XtraLayout.LayoutControl layoutControl7;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem27;
        private DevExpress.XtraLayout.LayoutControl layoutControl6;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_WeightInfo;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup9;
        private DevExpress.XtraLayout.LayoutControl layoutControl9;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_WeightInfo;
        private DevExpress.XtraEditors.LabelControl lcTare;
        private DevExpress.XtraEditors.LabelControl lcWeightGross;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup10;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup11;
        private DevExpress.XtraEditors.LabelControl lcWeightNet;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraEditors.LabelControl lblBoxInfo_Remains;
        private DevExpress.XtraEditors.LabelControl lblBoxInfo_Required;
        private DevExpress.XtraEditors.LabelControl lblBoxInfo_Done;
        private DevExpress.XtraEditors.LabelControl lblBoxInfo_WeightGross;
        private DevExpress.XtraEditors.LabelControl lblPalletInfo_Remains;
        private DevExpress.XtraEditors.LabelControl lblPalletInfo_Required;
        private DevExpress.XtraEditors.LabelControl lblPalletInfo_Done;
        private DevExpress.XtraEditors.LabelControl lblPalletInfo_WeightGross;
        private DevExpress.XtraEditors.LabelControl lblPalletInfo_WeightNet;
        private DevExpress.XtraEditors.LabelControl lblPalletInfo_BoxCount;
        private DevExpress.XtraEditors.LabelControl lblTotalInfo_WeightGross;
        private DevExpress.XtraEditors.LabelControl lblTotalInfo_WeightNet;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_Box;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem38;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem40;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem33;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem41;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem42;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem43;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem44;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem39;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem45;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraEditors.LabelControl lblPortionCount;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraEditors.SimpleButton simpleButton6;
        private DevExpress.XtraEditors.ComboBoxEdit cbTemplates;
        private DevExpress.XtraEditors.SimpleButton simpleButton5;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.ComboBoxEdit cbProductType;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Tara;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem29;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem36;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem37;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem47;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem48;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup8;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup12;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup15;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup16;
        private DevExpress.XtraEditors.CheckButton checkButton_PrintOnPortion;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;

        /// <summary>
        /// Used by the designer: InitializeComponent runs, but the settings, scales, weight
        /// processor and logger services all stay null. Only the service constructor gives a
        /// control that can run Initialize.
        /// </summary>
        public SingleModeControlEx()
        {
            InitializeComponent();

            ExceptionExtensions.ThrowIfNotDesignMode(DesignMode);
        }

        /// <summary>
        /// The logger is made from the factory before InitializeComponent, so a null factory fails
        /// here before any UI is built.
        /// </summary>
        public SingleModeControlEx(ISettingsService settingsService,
                                   IScalesFactory scalesFactory,
                                   IWeightProcessorFactory weightProcessorFactory,
                                   ILoggerFactory loggerFactory)
        {
            _settingsService = settingsService;
            _scalesFactory = scalesFactory;
            _weightProcessorFactory = weightProcessorFactory;
            _loggerFactory = loggerFactory;
            _logger = _loggerFactory.CreateLogger<SingleModeControlEx>();
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the reference, and Initialize needs it first. Calling it again later does
        /// not rebind the journal, resolver or printer already built from the old project.
        /// </summary>
        public void AttachProject(Common.Project project) => m_project = project;

        /// <summary>
        /// Turns off all command buttons and the operator selector and clears the three combo lists
        /// first. Then it rebuilds everything from the project and turns back on only what the
        /// project allows, so a failure midway leaves the controls off. Because the method is async
        /// void, its caller regains control at the first await that does not complete at once. From
        /// there on, scales, variables, keyboard and labels are set up later on the UI thread.
        /// </summary>
        public async void Initialize()
        {
            sbttnPortion.Enabled = false;
            sbttnRepeate.Enabled = false;
            sbttnCancel.Enabled = false;
            sbttnBox.Enabled = false;
            sbttnPallet.Enabled = false;
            sbttnVariablesAndCounters.Enabled = false;
            cbOperators.Enabled = false;
            layoutControlGroup16.Enabled = false;
            cbProducts.Properties.Items.Clear();
            cbOperators.Properties.Items.Clear();
            cbProductType.Properties.Items.Clear();
            m_workStatusFileName = Path.Combine(Utils.SPDDir, "workstatus.xml");

            // The work status is kept across calls and only made when missing. Its counters are
            // read back from file only when the settings ask for saved counters.
            if (m_workStatus == null)
            {
                m_workStatus = new WorkStatus(m_project, _loggerFactory.CreateLogger<WorkStatus>());
            }

            if (Settings.Instance.IsSingleModeSaveCounters)
            {
                m_workStatus.Load(m_workStatusFileName);
            }

            lcProject.Text = $"Проект: {m_project.Name}";
            m_journal = new Common.Journal(m_project);
            m_journalWriter = new Common.JournalWriter(Settings.Instance.MagazinFileName, m_journal);
            // The state saver exists only when counters are saved, so the null-conditional skips
            // LoadState otherwise.
            m_stateSaver = (Settings.Instance.IsSingleModeSaveCounters) ? new Common.StateSaver(m_project, Common.StateSaverMode.NODSE) : null;
            m_stateSaver?.LoadState();
            m_resolver = new Common.Resolver(m_project);
            // One resolver serves as field, variable, weight and CRPT resolver of the static
            // formula functions. These are shared by the whole process, so the last control to run
            // Initialize decides what every formula resolves against.
            Common.Formula.Functions.SetFieldResolver(m_resolver);
            Common.Formula.Functions.SetVariableResolver(m_resolver);
            Common.Formula.Functions.SetWeightResolver(m_resolver);
            Common.Formula.Functions.SetCRPTResolver(m_resolver);
            m_printOnScanner = Settings.Instance.PrintOnScanner;
            checkButton_PrintOnPortion.Checked = Settings.Instance.IsPrintPortionLabel;

            m_registrator = new Common.Registrator(m_project);

            // The first product row becomes the default selection. With an empty Products table
            // the earlier selection on the project is left as it was.
            var firstProduct = m_project.DataSet.Tables[ "Products" ].AsEnumerable().FirstOrDefault();

            if (firstProduct != null)
            {
                m_project.SelectedProduct = firstProduct;
            }

            sbttnPortion.Enabled = true;
            sbttnRepeate.Enabled = true;
            sbttnCancel.Enabled = true;
            sbttnVariablesAndCounters.Enabled = true;
            // Box and pallet commands come back only when the project turns them on. The other
            // four commands are always turned back on.
            if (m_project.ProjectSettings.BoxEnabled)
            {
                sbttnBox.Enabled = true;
            }
            if (m_project.ProjectSettings.ContainerEnabled)
            {
                sbttnPallet.Enabled = true;
            }

            // Product types are listed only if at least one product refers to them, in Name order.
            // Example: types "B" (Id 1) and "A" (Id 2) with products only of type 1 give a list
            // holding just "B".
            m_productTypes = new List<CommonItemComboBoxItem>();
            // The direct casts throw if an Id or Name cell holds DBNull or a value of another
            // type.
            var productTypes = m_project.DataSet.Tables[ "ProductTypes" ].Rows
               .OfType<DataRow>()
               .Select(x => new CommonItemComboBoxItem
               {
                   Id = (int)x[ "Id" ],
                   Name = (string)x[ "Name" ],
                   DataRow = x
               })
               .OrderBy(x => x.Name)
               .ToArray();

            var productsDataRows = m_project
                .DataSet.Tables[ "Products" ]
                .Rows
                .OfType<DataRow>()
                .ToList();

            // For each type the whole product list is scanned once, so the work grows with types
            // times products. Where keeps the list non-null, so only the count check matters.
            productTypes.ToList().ForEach(x =>
            {
                var tmpList = productsDataRows
                    .Where(y => (int)y[ "IdProductType" ] == x.Id)
                    .ToList();

                if (tmpList != null && tmpList.Count > 0)
                {
                    m_productTypes.Add(x);
                }
            });

            cbProductType.Properties.Items.AddRange(m_productTypes);

            // With no product type holding products the combo stays empty and no index is
            // selected.
            if (m_productTypes.Count > 0)
            {
                cbProductType.SelectedIndex = 0;
            }

            // The operator list is built only when operators are turned on and the table has rows.
            // That row check is what keeps First() from throwing on an empty array.
            if (m_project.ProjectSettings.OperatorEnabled && m_project.DataSet.Tables["Operators"].Rows.Count > 0)
            {
                m_operators = m_project.DataSet.Tables[ "Operators" ].Rows
                    .OfType<DataRow>()
                    .Select( x => new CommonItemComboBoxItem
                    {
                        Id = (int)x[ "Id" ],
                        Name = (string)x[ "Name" ],
                        DataRow = x
                    } )
                    .ToArray();
                cbOperators.Enabled = true;
                layoutControlGroup16.Enabled = true;
                cbOperators.Properties.Items.AddRange( m_operators );
                cbOperators.SelectedItem = m_operators.First();
            }

            m_printer = new Printer( m_project );
            // GetValue returns "COM0" when the value is missing, but null when the key itself does
            // not exist, which gives "COM0" too. The port is read even when the scanner is not used.
            var comPort = (string)Registry.GetValue( @"HKEY_CURRENT_USER\BRALEZA\SPD", "CurrentBSScannerSerialPort", "COM0" ) ?? "COM0";

            // The scanner is made only when the setting asks for it. Its barcodes go to an async
            // handler, and the port read above is used as given, including the "COM0" default.
            if (Settings.Instance.IsUseScanner)
            {
                m_scanner = new BsComScanner(comPort);
                m_scanner.OnReadBarcode += M_scanner_OnReadBarcodeAsync;
                _logger.LogInformation( "BSCOMScanner start. COM {ComPort}", comPort );
            }

            // Scales are set up before the variables and labels are refreshed. The default token
            // means this setup cannot be cancelled.
            await InitializeScalesIfEnabledAsync(default);

            // The variables are refreshed container first, then box, then portion, before the
            // labels that show them.
            UpdateContainterVariables();
            UpdateBoxVariables();
            UpdatePortionVariables();

            // The PLU keyboard must be in place before the slider is moved, since the slider's
            // position is taken from the keyboard's bottom edge.
            AddPLUKeyboard();
            ChangeImageSliderLocation();

            if (m_workStatus == null)
            {
                m_workStatus = new WorkStatus( m_project, _loggerFactory.CreateLogger<WorkStatus>() );
            }

            // The aggregation data collector gets the project only when an honest-sign object is
            // present. Otherwise this step does nothing.
            if (m_honestSign != null)
            {
                m_honestSign.AggregationDataCollector.AttachProject( m_project );
            }

            if (Settings.Instance.IsSingleModeSaveCounters)
            {
                m_workStatus.Load( m_workStatusFileName );
            }

            UpdateTaraLabel();
            UpdateLabels();

            // SessionSwitch is a static system event, so the subscription keeps this control
            // reachable for as long as it stays attached.
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;

            // The timer starts last, after every field it may read has been set.
            timer.Start();
        }

        /// <summary>
        /// The three weight labels are first set to "---" and turned on or off together with the
        /// scale panel, so they show a placeholder even with scales off. With scales on, the weight
        /// handler is attached before Start so no early reading is lost. The weight processor is
        /// always made from the scale, but its Print event is wired only when the weight processor
        /// setting is on.
        /// </summary>
        private async Task InitializeScalesIfEnabledAsync(CancellationToken ct)
        {
            var scalesSettings = (await _settingsService.GetSettingsAsync<ScalesSettings>(ct)).Value;
            panelControl1.Enabled = scalesSettings.UseScales;
            lcWeightNet.Enabled = scalesSettings.UseScales;
            lcWeightNet.Text = "---";
            lcWeightGross.Enabled = scalesSettings.UseScales;
            lcWeightGross.Text = "---";
            lcTare.Enabled = scalesSettings.UseScales;
            lcTare.Text = "---";

            if (scalesSettings.UseScales)
            {
                _scaleControl = await _scalesFactory.CreateScalesUsingSettingsAsync(ct);
                _scaleControl.WeightChanged += ScaleControl_OnWeightChanged;

                var weightProcessorSettings = (await _settingsService.GetSettingsAsync<WeightProcessorSettings>(ct)).Value;
                _weightProcessor = await _weightProcessorFactory.CreateWeightProcessorAsync(_scaleControl, ct);
                if (weightProcessorSettings.UseWeightProcessor)
                {
                    _weightProcessor.Print += WeightProcessor_OnPrint;
                }

                _scaleControl.Start();
            }
        }

        /// <summary>
        /// Only lock and unlock change the pause flag; every other switch reason leaves it as it
        /// was.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionLock)
            {
                m_isPause = true;
            }
            else if (e.Reason == SessionSwitchReason.SessionUnlock)
            {
                m_isPause = false;
            }
        }

        /// <summary>
        /// The slider is placed 5 pixels from the left under the PLU keyboard, if there is one, and
        /// made 10 pixels narrower than its group, with a width-to-height ratio of 1.6. Example: a
        /// group 410 wide gives a slider 400 wide and Math.Round(250.0) = 250 high.
        /// </summary>
        private void ChangeImageSliderLocation()
        {
            if (m_pluKeyboardControl != null)
            {
                imageSlider1.Location = new System.Drawing.Point( 5, m_pluKeyboardControl.Location.Y + m_pluKeyboardControl.Height );
            }

            imageSlider1.Width = groupControl5.Width - 10;
            imageSlider1.Height = ((int)Math.Round( imageSlider1.Width / 1.6 ));
        }

        /// <summary>
        /// Invoke blocks the scale's thread until the same handler has run again on the UI thread,
        /// so the label updates and the weight processor call always happen on the UI thread, one
        /// reading at a time.
        /// </summary>
        private void ScaleControl_OnWeightChanged(object sender, Melvania.ScaleLib.Scale.WeightChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { ScaleControl_OnWeightChanged(sender, e); }));
                return;
            }

            _logger.LogInformation($"Weight changed to {e.WeightInfo?.ToString() ?? "null"}");

            LastKnownWeightInfo = e.WeightInfo;

            // The tare is looked up again on every reading, so the net value always uses the tare
            // selected now. With no tare it counts as zero and net equals gross.
            m_project.SelectedTara = GetSelectedTara();
            var tara = m_project.SelectedTara == null ? decimal.Zero : (decimal)m_project.SelectedTara[ "Weight" ];

            if (e.WeightInfo != null)
            {
                lcWeightNet.ForeColor = e.WeightInfo.StableState == StableState.Stable ? System.Drawing.Color.Green : System.Drawing.Color.Red;
                // Net is the gross reading minus the tare weight: 2.500 gross with a 0.150 tare
                // shows 0.350 less, 2.350. Green marks a stable reading, red an unstable one, and
                // blue the null case below.
                lcWeightNet.Text = (e.WeightInfo.Weight - tara).ToString();
            }
            else
            {
                lcWeightNet.Text = "---";
                lcWeightNet.ForeColor = System.Drawing.Color.Blue;
            }

            if (e.WeightInfo != null)
            {
                lcWeightGross.Text = e.WeightInfo.Weight.ToString();
                lcWeightGross.ForeColor = e.WeightInfo.StableState == StableState.Stable ? System.Drawing.Color.Green : System.Drawing.Color.Red;

                // Only non-null readings reach the weight processor. A null reading just resets
                // both labels to "---" in blue.
                _weightProcessor?.AddWeigth(e.WeightInfo);
            }
            else
            {
                lcWeightGross.Text = "---";
                lcWeightGross.ForeColor = System.Drawing.Color.Blue;
            }
        }
    }
}
