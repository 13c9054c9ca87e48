/*
 * Runs a group-mode labelling page. The operator picks a product type, product, label template,
 * operator and label count, and the play/pause button starts an async loop that registers and
 * prints one portion label per pass. After each portion the loop may close a box once the
 * registrator's portion count reaches the servings limit, and a box close may then close a pallet
 * once the box count reaches the boxes limit; each close prints its own label, writes the journal
 * and saves state. A COM barcode scanner and a PLU keyboard control can also change the product or
 * template, and scanner work is marshalled to the UI thread with Invoke. AttachProject, and
 * AttachHonestSign if it is used, must come before Initialize; Deinitialize pauses a running print
 * and releases the scanner, keyboard control and printer. The _state field is shared by the loop,
 * the button and the product-change paths, and UpdateLabels redraws the counters and button from
 * it.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using Bs.ComScanner;
using Bs.UsbScanner;
using Common;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using HonestSign;
using HonestSign.Controls;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using SimplePackingDesktop.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using SimplePackingDesktop.Properties;

namespace SimplePackingDesktop.Controls
{
    public partial class GroupModeControl : XtraUserControl, IHonestSignControl
    {
        /// <summary>
        /// Project whose DataSet tables feed every combo box and whose Selected* properties hold
        /// the current product, tara and operator used for printing.
        /// </summary>
        private Project m_project;
        private Journal m_journal;
        private JournalWriter m_journalWriter;
        /// <summary>
        /// Null unless group-mode counter saving is enabled; every save goes through ?., so null
        /// means nothing is persisted.
        /// </summary>
        private StateSaver m_stateSaver;
        /// <summary>
        /// Field, variable, weight and CRPT resolver for formula functions; its weight is set to 0
        /// before each portion.
        /// </summary>
        private Resolver _resolver;
        /// <summary>
        /// Holds the portion and box counts that decide box and pallet closing; Deinitialize nulls
        /// it, and the print loop checks for that.
        /// </summary>
        private Registrator _registrator;
        private CommonItemComboBoxItem[] m_products;
        private List<CommonItemComboBoxItem> m_productTypes;
        private CommonItemComboBoxItem[] m_operators;
        private Printer _printer;
        private BsComScanner _scanner;
        private CurrentState _state;
        /// <summary>
        /// Target label count taken from nudValue.
        /// </summary>
        private int m_requiredLabels;
        /// <summary>
        /// Labels still to print in the current run, shown in label8; reset to m_requiredLabels on
        /// a start from Stopped, on a confirmed product change and after changed work-time
        /// settings.
        /// </summary>
        private int m_needToPrintLabels;
        private readonly ILogger _logger;
        private USBScanner usbScanner;
        private PLUKeyboardControl _pluKeyboardControl;
        private HonestSign.HonestSign m_honestSign;
        /// <summary>
        /// Copies of each portion label; set from PortionRepeats in Initialize, and may be replaced
        /// by the product's SPPrintCountField or by the copies prompt.
        /// </summary>
        private int m_currentNumberOfCopies = 1;

        /// <summary>
        /// Lets ProductsComboBoxSelectItem call itself again on the UI thread.
        /// </summary>
        private delegate void ProductsComboBoxSelectItemDelegate(CommonItemComboBoxItem item);

        /// <summary>
        /// Leaves _logger null, and several runtime paths log without a null check, so a live page
        /// needs the logging constructor.
        /// </summary>
        public GroupModeControl()
        {
            InitializeComponent();
            ExceptionExtensions.ThrowIfNotDesignMode(DesignMode);
        }

        public GroupModeControl(ILogger<GroupModeControl> logger)
        {
            InitializeComponent();
            _logger = logger;
        }

        /// <summary>
        /// Order matters: the registrator is cleared first, so a loop still awaiting a print skips
        /// box closing afterwards; the scanner is unhooked before disposal; a Started run is set to
        /// Paused so the loop ends at its next check.
        /// </summary>
        public void Deinitialize()
        {
            _registrator = null;
            _resolver = null;

            if (_scanner != null)
            {
                _scanner.OnReadBarcode -= Scanner_OnReadBarcode;
                _scanner.Dispose();
                
                _logger.LogInformation("Scanner stop");
            }

            //Stop printing
            if (_state == CurrentState.Started)
            {
                // Paused makes the while condition in PrintingThreadAsync false, so a running loop
                // stops after its current label.
                _state = CurrentState.Paused;
                UpdateLabels();
            }

            if (_pluKeyboardControl != null)
            {
                _pluKeyboardControl.ProductChangeEvent -= PluKeyboardControl_ProductChangeEvent;
                if (panel1.Controls.Contains(_pluKeyboardControl))
                {
                    panel1.Controls.Remove(_pluKeyboardControl);
                }

                // The control is unhooked and taken off panel1 before DeInit, so it raises no
                // product change into a page being torn down.
                _pluKeyboardControl.DeInit();
                _pluKeyboardControl = null;

            }

            _printer?.Dispose(); _printer = null;
        }

        /// <summary>
        /// May run on the scanner's thread, which is why combo changes go through Invoke. A barcode
        /// starting with "BR" only selects a template; any other barcode is looked up as a product
        /// identifier.
        /// </summary>
        private void Scanner_OnReadBarcode(string barcode)
        {
            if (barcode.StartsWith("BR"))
            {
                // Only templates already in cbTemplates can match, which are those linked to the
                // current product type.
                var t = cbTemplates.Items.OfType<Common.Label.Template>().FirstOrDefault(x => x.Identifier.Equals(barcode));
                if (t != null)
                {
                    Action a = () => { cbTemplates.SelectedItem = t; };
                    if (cbProducts.InvokeRequired)
                    {
                        cbProducts.Invoke(a);
                    }
                    else
                    {
                        a();
                    }
                }
                else
                {
                    MessageBox.Show("Шаблон не привязан к выбранному типу номенклатру", string.Empty,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }


                return;
            }

            // Equals on the boxed column value needs a string Identifier equal to the barcode; a
            // DBNull cell never matches.
            var product = m_project.DataSet.Tables["Products"].AsEnumerable()
                .FirstOrDefault(x => x["Identifier"].Equals(barcode));
            if (product == null)
            {
                XtraMessageBox.Show("Неверный штрих-код", string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Kept to detect a real change and to restore the previous product when the change is
            // refused.
            var previous = m_project.SelectedProduct;
            // The as cast gives null for DBNull, so a product without a type leaves the type combo
            // unchanged.
            var typeId = product["IdProductType"] as int?;
            var type = m_productTypes.FirstOrDefault(x => x.Id == typeId);
            if (type != null)
            {
                // Changing the type raises cbProductTypes_SelectedIndexChanged, which refills
                // cbProducts and cbTemplates, so the product lookup below searches the new type's
                // list.
                Action a = () => { cbProductTypes.SelectedItem = type; };
                if (cbProducts.InvokeRequired)
                {
                    cbProducts.Invoke(a);
                }
                else
                {
                    a();
                }
            }

            // Set before confirmation so the combo lookup can read its Id; TrySetCurrentProduct
            // sets it again.
            m_project.SelectedProduct = product;
            var cbiProduct = cbProducts.Items.OfType<CommonItemComboBoxItem>().ToList().FirstOrDefault(p =>
                p.Id == (int)m_project.SelectedProduct["Id"]);
            if (cbiProduct != null)
            {
                ProductsComboBoxSelectItem(cbiProduct);
            }
            // previous and product are compared as DataRow references.
            if (product != null && previous != product)
            {
                // Pausing first stops the loop after its current label, and because the state is
                // then no longer Stopped, ConfirmChangeProduct asks the user.
                if (_state == CurrentState.Started)
                {
                    _state = CurrentState.Paused;
                    UpdateLabels();
                    _logger.LogInformation("Selecting product via scanner while printing, printing has been paused");
                }

                // On Yes the run is reset: state Stopped and the remaining count back to the
                // target, so the next start begins a fresh batch.
                if (TrySetCurrentProduct(product))
                {
                    _state = CurrentState.Stopped; 
                    UpdateLabels();
                    _logger.LogInformation("Selected product has been changed");
                }
                else
                {
                    // No keeps the batch's product: its type and product are selected again.
                    cbProducts.Invoke(new Action(() => PluKeyboardControl_ProductChangeEvent(previous)));
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the user declines. Otherwise it resets the
        /// remaining count, selects the product and its portion tara, and copies SPPrintCountField
        /// into the copy count when that column exists, is not DBNull and is at least 0. Example: a
        /// field value of 3 gives 3 copies per portion label; -1 keeps the current count.
        /// </summary>
        private bool TrySetCurrentProduct(DataRow product)
        {
            if (!ConfirmChangeProduct())
            {
                _logger.LogInformation("Selecting product was not confirmed");
                return false;
            }
            

            m_needToPrintLabels = m_requiredLabels;
            m_project.SelectedProduct = product;
            if (m_project.SelectedProduct != null)
            {
                // An explicitly selected portion tara wins; otherwise the Containers row whose Id
                // equals the product's IdContainerPortion is used, or null when there is none.
                m_project.SelectedTara = m_project.SelectedPortionTara ?? m_project.DataSet.Tables["Containers"].AsEnumerable()
                    .FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerPortion"]);

                if (m_project.DataSet.Tables["Products"].Columns.Contains("SPPrintCountField")  && 
                        m_project.SelectedProduct["SPPrintCountField"] != System.DBNull.Value && 
                        (int)m_project.SelectedProduct["SPPrintCountField"] > -1)
                {
                    m_currentNumberOfCopies = (int)m_project.SelectedProduct["SPPrintCountField"];
                }
            }
            else
            {
                // Reached only with a null product; it falls back to the project's portion
                // repeats.
                m_currentNumberOfCopies = m_project.ProjectSettings.PortionRepeats;
            }
            return true;
        }

        /// <summary>
        /// A Stopped page changes without a dialog; otherwise Yes/No is asked, with No as the
        /// default button.
        /// </summary>
        private bool ConfirmChangeProduct()
        {
            return _state == CurrentState.Stopped || XtraMessageBox.Show(
                "Печать не завершена!\r\nСменить номенклатуру?",
                string.Empty,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
        /// <summary>
        /// Every update goes through Invoke, so it can be called from scanner callbacks as well as
        /// from the UI. label7 shows copies per label, label8 the remaining count, and the button's
        /// image and text follow _state; Error and Paused share the resume look.
        /// </summary>
        private void UpdateLabels()
        {
            label7.Invoke(new Action(() =>
            {
                label7.Text = m_currentNumberOfCopies.ToString();
            })
            );

            label8.Invoke(new Action(() =>
            {
                label8.Text = m_needToPrintLabels.ToString();
            }));


            switch (_state)
            {
                case CurrentState.Stopped:
                    simpleButtonPlayPause.Invoke(new Action(() =>
                    {
                        simpleButtonPlayPause.ImageOptions.Image = Resources.play_32x32;
                    }));

                    simpleButtonPlayPause.Invoke(new Action(() =>
                    {
                        simpleButtonPlayPause.Text = "НАЧАТЬ ПЕЧАТЬ";
                    }));
                    break;
                case CurrentState.Started:
                    simpleButtonPlayPause.Invoke(new Action(() =>
                    {
                        simpleButtonPlayPause.ImageOptions.Image = Resources.pause_32x32;
                    }));

                    simpleButtonPlayPause.Invoke(new Action(() =>
                    {
                        simpleButtonPlayPause.Text = "ПРИОСТАНОВИТЬ\r\n ПЕЧАТЬ";
                    }));
                    break;
                case CurrentState.Error:
                case CurrentState.Paused:
                    simpleButtonPlayPause.Invoke(new Action(() =>
                    {
                        simpleButtonPlayPause.ImageOptions.Image = Resources.play_32x32;
                    }));

                    simpleButtonPlayPause.Invoke(new Action(() =>
                    {
                        simpleButtonPlayPause.Text = "ПРОДОЛЖИТЬ\r\n ПЕЧАТЬ";
                    }));
                    break;
            }
        }

        public void AttachProject(Project project)
        {
            m_project = project;
        }

        /// <summary>
        /// The state saver loads state before the resolver is built. The resolver is registered
        /// with the static Common.Formula.Functions, the first product row is preselected, and
        /// NextInit then fills the controls. The copy count and target count are read last.
        /// </summary>
        public void Initialize()
        {
            m_journal = new Journal(m_project);
            m_journalWriter = new JournalWriter(Settings.Instance.MagazinFileName, m_journal);
            m_stateSaver = Settings.Instance.IsGroupModeSaveCounters ? new StateSaver(m_project, StateSaverMode.Group) : null;
            m_stateSaver?.LoadState();




            _resolver = new Resolver(m_project);
            Common.Formula.Functions.SetFieldResolver(_resolver);
            Common.Formula.Functions.SetVariableResolver(_resolver);
            Common.Formula.Functions.SetWeightResolver(_resolver);
            Common.Formula.Functions.SetCRPTResolver(_resolver);

            _registrator = new Registrator(m_project);

            // Preselects the first product, if any, so SelectedProduct is set before NextInit
            // fills the combos.
            var productRow = m_project.DataSet.Tables["Products"].AsEnumerable().FirstOrDefault();
            if (productRow != null)
            {
                m_project.SelectedProduct = productRow;
            }

            NextInit();

            m_currentNumberOfCopies = m_project.ProjectSettings.PortionRepeats;
            // Starts from the designer default of 1, because nudValue's minimum and initial value
            // are both 1.
            m_requiredLabels = (int)nudValue.Value;
        }

        /// <summary>
        /// Lists only product types that have at least one product, sorted by name, and selects the
        /// first. That raises the type handler, which fills products and templates. It then builds
        /// operators, printer, scanner, variable dialogs, the PLU keyboard and the honest-sign
        /// link.
        /// </summary>
        private void NextInit()
        {
            tbProjectName.Text = m_project.Name;

            m_productTypes = new List<CommonItemComboBoxItem>();

            var productTypes = m_project.DataSet.Tables["ProductTypes"].Rows.OfType<DataRow>()
                .Select(x => new CommonItemComboBoxItem()
                {
                    Id = (int)x["Id"],
                    Name = (string)x["Name"],
                    DataRow = x
                }).OrderBy(x => x.Name).ToArray();

            var products = m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>().ToList();

            productTypes.ToList().ForEach(x =>
            {
                // Every product row needs an int IdProductType here, because the direct cast
                // throws on DBNull.
                var productsOfType = products.Where(y => (int)y["IdProductType"] == x.Id).ToList();

                if (productsOfType != null && productsOfType.Count > 0)
                {
                    m_productTypes.Add(x);
                }
            });

            cbProductTypes.Items.Clear();

            cbProductTypes.Items.AddRange(m_productTypes.ToArray());

            if (m_productTypes.Count > 0)
            {
                cbProductTypes.SelectedIndex = 0;
            }

            //Operator
            if (m_project.ProjectSettings.OperatorEnabled &&
                m_project.DataSet.Tables["Operators"].Rows.Count > 0)
            {

                m_operators = m_project.DataSet.Tables["Operators"].Rows.OfType<DataRow>().Select(
                      x => new CommonItemComboBoxItem()
                      {
                          Id = (int)x["Id"],
                          Name = (string)x["Name"],
                          DataRow = x
                      }).ToArray();

                cbOperators.Enabled = true;

                cbOperators.DataSource = m_operators;

            }

            //Printing
            _printer = new Printer(m_project);

            //Scanner
            try
            {
                // Registry.GetValue returns null when the key is missing, and "COM0" when only the
                // value is missing; both give "COM0".
                var port = (string)Registry.GetValue(@"HKEY_CURRENT_USER\BRALEZA\SPD", "CurrentBSScannerSerialPort",
                    "COM0") ?? "COM0";

                // The port is read even when the scanner is disabled. A failure to open it is
                // logged, and the page runs on without a scanner.
                if (Settings.Instance.IsUseScanner)
                {
                    _scanner = new BsComScanner(port);
                    _scanner.OnReadBarcode += Scanner_OnReadBarcode;
                    _logger.LogInformation("BSCOMScanner start. COM {0}", port);
                }
                
            }
            catch (Exception x)
            {
                _logger.LogError(x, "Failed to create BsComScanner");
            }



            // Each of these opens a modal editor only when its level has project-scope variables;
            // order is container, box, portion.
            UpdateContainterVariables();
            UpdateBoxVariables();
            UpdatePortionVariables();

            //USB
            var plu = USBScanner.GetUSBDevices().FirstOrDefault(x => x.ID == Settings.Instance.PLUKeyboard);
            // usbScanner stays null unless a device whose ID matches the setting is found and PLU
            // use is on; PLUKeyboardControl then gets null.
            if (plu != null && Settings.Instance.IsUsedPLUKeyboard)
            {
                this.usbScanner = new USBScanner(plu);
            }


            _pluKeyboardControl = new PLUKeyboardControl(m_project, usbScanner);
            // Fixed position inside panel1; Deinitialize removes it from panel1 again.
            _pluKeyboardControl.Location = new Point(695, 12);
            panel1.Controls.Add(_pluKeyboardControl);
            _pluKeyboardControl.ProductChangeEvent += PluKeyboardControl_ProductChangeEvent;

            // Честный знак
            if (m_honestSign != null)
            {
                // Runs only if AttachHonestSign was called before Initialize; a later call never
                // reaches AttachProject.
                m_honestSign.AggregationDataCollector.AttachProject(m_project);
            }

        }

        public void AttachHonestSign(HonestSign.HonestSign honestSign)
        {
            m_honestSign = honestSign;
        }

        /// <summary>
        /// Selects the type, then the product, without confirmation or state change; it is also
        /// used to restore the previous product after a refused scanner change. It sets
        /// cbProductTypes directly, so it must run on the UI thread.
        /// </summary>
        private void PluKeyboardControl_ProductChangeEvent(DataRow productDataRow)
        {
            var typeId = productDataRow["IdProductType"] as int?;
            var type = m_productTypes.FirstOrDefault(x => x.Id == typeId);
            if (type != null)
            {
                cbProductTypes.SelectedItem = type;
            }

            m_project.SelectedProduct = productDataRow;
            var cbiProduct = cbProducts.Items.OfType<CommonItemComboBoxItem>().ToList().FirstOrDefault(p =>
                p.Id == (int)m_project.SelectedProduct["Id"]);
            if (cbiProduct != null)
            {
                ProductsComboBoxSelectItem(cbiProduct);
            }
        }

        /// <summary>
        /// Re-invokes itself through cbProducts when called off the UI thread, then sets the
        /// selection there.
        /// </summary>
        private void ProductsComboBoxSelectItem(CommonItemComboBoxItem item)
        {
            if (cbProducts.InvokeRequired)
            {
                this.cbProducts.Invoke(new ProductsComboBoxSelectItemDelegate(ProductsComboBoxSelectItem), item);
            }
            else
            {
                cbProducts.SelectedItem = item;
            }
        }
        /// <summary>
        /// Adds one up to nudValue.Maximum. Example: 5 becomes 6, and nudValue_ValueChanged then
        /// sets both the target and remaining counts to 6.
        /// </summary>
        private void simpleButton4_Click(object sender, EventArgs e)
        {
            var t = nudValue.Value + 1;
            if (t > nudValue.Maximum)
            {
                return;
            }

            nudValue.Value = m_needToPrintLabels = (int)t;
        }

        /// <summary>
        /// Subtracts one, never below nudValue.Minimum (1).
        /// </summary>
        private void simpleButton5_Click(object sender, EventArgs e)
        {
            var t = nudValue.Value - 1;

            if (t < nudValue.Minimum)
            {
                return;
            }

            nudValue.Value = m_needToPrintLabels = (int)t;
        }

        /// <summary>
        /// The divisibility checks run before the state switch, so they also apply to pause and
        /// resume presses. Example: 12 labels with 4 servings per total gives 3 boxes; with 2 boxes
        /// per total, 3 % 2 = 1 is rejected, while 3 passes. A servings value of 0 skips both
        /// checks.
        /// </summary>
        private async void simpleButtonPlayPause_Click(object sender, EventArgs e)
        {
            if (numericUpDown_NumberOfServingsToTotal.Value != 0)
            {
                if (nudValue.Value % numericUpDown_NumberOfServingsToTotal.Value != 0)
                {
                    XtraMessageBox.Show(this, "Число печатаемых этикеток должно быть кратно числу порций до итога",
                        "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            if (numericUpDown_NumberOfServingsToTotal.Value != 0)
            {
                var boxCount = nudValue.Value / numericUpDown_NumberOfServingsToTotal.Value;
                if (numericUpDown_NumberOfBoxesToTotal.Value != 0)
                {
                    if (boxCount % numericUpDown_NumberOfBoxesToTotal.Value != 0)
                    {
                        XtraMessageBox.Show(this, "Число ящиков должно быть кратно числу ящиков до итога",
                            "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
            }


            // Stopped to Started resets the remaining count; Paused or Error to Started resumes
            // with the count left from the stopped run.
            switch (_state)
            {
                case CurrentState.Stopped:
                    m_needToPrintLabels = m_requiredLabels;
                    _state = CurrentState.Started;
                   
                    break;
                case CurrentState.Started:
                    _state = CurrentState.Paused;

                    break;
                case CurrentState.Error:
                case CurrentState.Paused:
                    _state = CurrentState.Started;

                    break;
            }

            UpdateLabels();


            // Only a start or resume enters the loop; a click that pauses just changes _state, and
            // the running loop sees it at its next check.
            if (_state == CurrentState.Started)
            {
                var parameters = MakePrintingThreadParameters();
                await PrintingThreadAsync(parameters);
            }

        }


        /// <summary>
        /// The template is resolved once per run, so a template change takes effect only at the
        /// next start or resume. RequiredLabels carries the remaining count, which is why a resume
        /// prints only what is left.
        /// </summary>
        private PrintingThreadParameters MakePrintingThreadParameters()
        {

            if (Settings.Instance.AskNumberOfCopies)
            {

                var args = new XtraInputBoxArgs() { Prompt = "Число копий этикетки: " };
                var spinEdit = new SpinEdit();
                args.Editor = spinEdit;
                args.DefaultResponse = m_currentNumberOfCopies;
                // A null answer becomes 1 and values below 1 are raised to 1. Example: entering 0
                // prints one copy.
                var o = XtraInputBox.Show(args);
                var copies = o != null ? (decimal)o : 1;
                if (copies < 1)
                {
                    copies = 1;
                }

                m_currentNumberOfCopies = (int)copies;
            }

            var labelTemplate = GetLabel("portion");

            var result = new PrintingThreadParameters()
            {
                LabelTemplate = labelTemplate,
                NumberOfCopies = m_currentNumberOfCopies,
                RequiredLabels = m_needToPrintLabels
            };

            return result;
        }

        /// <summary>
        /// Each pass picks the portion tara, registers a zero-weight portion, prints, lowers both
        /// counters, writes the journal and state, and may close a box. A failure cancels that
        /// pass's registration and sets Error, which ends the loop. Example: 3 labels and a pause
        /// after the first leave 2, and the next resume passes 2.
        /// </summary>
        private async Task PrintingThreadAsync(PrintingThreadParameters parameters)
        {
            Registrator.RegistrationItem item = null;
            // The state is re-checked between labels, so a pause or Deinitialize never cuts into a
            // print already awaited.
            while (parameters.RequiredLabels > 0 && _state == CurrentState.Started)
            {
                try
                {
                    m_project.SelectedTara = m_project.SelectedPortionTara ?? m_project.DataSet.Tables["Containers"].AsEnumerable()
                        .FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerPortion"]);

                    _resolver.SetWeight(0M);
                    item = _registrator.RegisterPortion(0M);

                    if (m_honestSign != null)
                    {
                        // Collected before printing, with the same template the printer then uses.
                        m_honestSign.AggregationDataCollector.AddIfFound(parameters.LabelTemplate);
                    }
                    await _printer.PrintAsync(parameters.LabelTemplate, parameters.NumberOfCopies);

                    // Counts drop only after PrintAsync succeeds, so a failed label is printed
                    // again on resume.
                    parameters.RequiredLabels--;
                    m_journal.AddRecord(JournalRecordStatus.Success);
                    m_stateSaver?.SaveState();
                    m_needToPrintLabels--;
                    UpdateLabels();

                    // A page deinitialized during the print has no registrator left to close a
                    // box with; its pause ends the loop.
                    if (m_project.ProjectSettings.BoxEnabled == false || _registrator == null)
                    {
                        continue;
                    }

                    // The product's SPPortionCountField is the box limit unless the servings
                    // control is positive and differs. Example: field 10 with control 6 gives 6;
                    // with control 0 it gives 10.
                    if (m_project.DataSet.Tables["Products"]
                            .Columns.Contains("SPPortionCountField"))
                    {
                        var t = (decimal)(int)m_project.SelectedProduct["SPPortionCountField"];

                        if (numericUpDown_NumberOfServingsToTotal.Value>0 && numericUpDown_NumberOfServingsToTotal.Value != t)
                        {
                            t = numericUpDown_NumberOfServingsToTotal.Value;
                        }

                        await CloseBoxAsync((int)t);
                    }
                    else
                    {
                        // Without that column, only a positive servings value closes boxes
                        // automatically; 0 means never.
                        int t = 0;
                        if (numericUpDown_NumberOfServingsToTotal.Value > 0)
                        {
                            t = (int)numericUpDown_NumberOfServingsToTotal.Value;
                            await CloseBoxAsync(t);
                        }
                    }

                   
                }
                catch (PrintException e)
                {
                    // item is null if the failure came before RegisterPortion.
                    _registrator?.Cancel(item);
                    _logger.LogError((Exception)e, "Failed to print");
                    _state = CurrentState.Error;
                    UpdateLabels();
                    XtraMessageBox.Show($"Ошибка печати!\r\nКод ошибки {e.PrintState}",
                        string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                }
                catch (ConstraintException e)
                {
                    _registrator?.Cancel(item);
                    _logger.LogError(e, "Failed to print");
                    _state = CurrentState.Error;
                    UpdateLabels();
                    XtraMessageBox.Show(e.Message, string.Empty, MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                catch (Exception e)
                {
                    _registrator?.Cancel(item);
                    _logger.LogError(e, "Failed to print");
                    _state = CurrentState.Error;
                    UpdateLabels();
                    XtraMessageBox.Show(e.Message, string.Empty, MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }

                
            }

            // Only a completed run returns to Stopped; paused and error runs keep their state and
            // remaining count.
            if (parameters.RequiredLabels == 0)
            {
                _state = CurrentState.Stopped;
                
                UpdateLabels();
            }
        }

        /// <summary>
        /// Closes once the registrator's portion count reaches the limit, with the dialog allowed.
        /// Because the test is &gt;=, a declined box is offered again after every later portion.
        /// Example: limit 6 closes after the sixth label.
        /// </summary>
        private async Task CloseBoxAsync(int maxPortionsCount)
        {

            if (maxPortionsCount > 0)
            {
                if (_registrator.PortionCount >= maxPortionsCount)
                {
                    _logger.LogInformation(
                        $"calling {nameof(CloseBoxCommandAsync)} because PortionsCount ({_registrator.PortionCount}) has reached MaxPortionsCount ({maxPortionsCount})");

                    await CloseBoxCommandAsync(false);
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Refuses when boxes are disabled or the box is empty, and asks first unless skipDialog or
        /// FastBoxClosing. It then prints the box label with BoxRepeats; on failure the begun close
        /// is cancelled, on success it is committed. After that it may close a pallet using the
        /// same limit rules as boxes.
        /// </summary>
        private async Task CloseBoxCommandAsync(bool skipDialog)
        {
            if (!m_project.ProjectSettings.BoxEnabled)
            {
                _logger.LogWarning("the command was aborted due to Project Settings");
                return;
            }

            if (_registrator.PortionCount == 0M)
            {
                _logger.LogWarning("the command was aborted because a box is empty");
                XtraMessageBox.Show("Ящик пуст!", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            if (skipDialog == false && Settings.Instance.FastBoxClosing == false)
            {
                if (XtraMessageBox.Show("Закрыть ящик?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                {
                    return;
                }
            }

            // An explicitly selected box tara wins over the product's IdContainerBox container.
            m_project.SelectedTara = m_project.SelectedBoxTara ?? m_project.DataSet.Tables["Containers"].AsEnumerable()
                .FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerBox"]);

            var registationItem = _registrator.BeginCloseBox();

            // Printing comes before the commit, so a failed box label leaves the registrator's
            // counts unchanged.
            if (!await PrintSafeAsync("box", m_project.ProjectSettings.BoxRepeats))
            {
                _registrator.Cancel(registationItem);
                return;
            }

            m_journal.AddRecord(JournalRecordStatus.Box);
            _registrator.CommitCloseBox(registationItem);

            if (m_honestSign != null)
            {
                m_honestSign.AggregationDataCollector.CloseBox(GetLabel("box"));
            }

            m_stateSaver?.SaveState();
            // Refreshes portion and box variables for the new box before the counters are redrawn.
            UpdatePortionVariables();
            UpdateBoxVariables();
            UpdateLabels();

            if (m_project.ProjectSettings.ContainerEnabled == false)
            {
                return;
            }

            // Same rule as for boxes: SPBoxCountField unless the boxes control is positive and
            // differs. Example: field 4 with control 0 gives 4, and a pallet closes when BoxCount
            // reaches 4.
            if (m_project.DataSet.Tables["Products"].Columns.Contains("SPBoxCountField"))
            { 
                var t = (decimal)(int)m_project.SelectedProduct["SPBoxCountField"];

                if (numericUpDown_NumberOfBoxesToTotal.Value>0 && numericUpDown_NumberOfBoxesToTotal.Value != t)
                {
                    t = numericUpDown_NumberOfBoxesToTotal.Value;
                }


                if (_registrator.BoxCount >= t)
                {
                    await ClosePalletCommandAsync(skipDialog);
                }
            }
            else
            {
                int t = 0;
                if (numericUpDown_NumberOfBoxesToTotal.Value > 0)
                {
                    t = (int) numericUpDown_NumberOfBoxesToTotal.Value;
                    if (_registrator.BoxCount >= t)
                    {
                        await ClosePalletCommandAsync(skipDialog);
                    }
                }
            }
        }

        /// <summary>
        /// Needs an empty current box and at least one closed box, and asks first unless skipDialog
        /// or FastPalletClosing. It prints the container label with ContainerRepeats, commits on
        /// success and cancels on failure, then refreshes variables for all three levels.
        /// </summary>
        private async Task ClosePalletCommandAsync(bool skipDialog)
        {
            if (!m_project.ProjectSettings.ContainerEnabled)
            {
                _logger.LogWarning("the command was aborted due to Project Settings");
                return;
            }

            if (_registrator.PortionCount != 0M)
            {
                _logger.LogWarning("the command was aborted because a box is not empty");
                XtraMessageBox.Show(@"Сначала закройте ящик!", string.Empty, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            if (_registrator.BoxCount == 0M)
            {
                _logger.LogWarning("the command was aborted because a pallet is empty");
                XtraMessageBox.Show("Палета пуста!", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            if (skipDialog == false && Settings.Instance.FastPalletClosing == false)
            {
                if (XtraMessageBox.Show("Закрыть палету?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                {
                    _logger.LogWarning("the command was aborted due to user selection");
                    return;
                }
            }

            
            // An explicitly selected container tara wins over the product's IdContainerPallet
            // container.
            m_project.SelectedTara = m_project.SelectedContainerTara ?? m_project.DataSet.Tables["Containers"].AsEnumerable()
                .FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerPallet"]);

            var registationItem = _registrator.BeginClosePallet();

            if (!await PrintSafeAsync("container", m_project.ProjectSettings.ContainerRepeats))
            {
                _registrator.Cancel(registationItem);
                _logger.LogWarning("the command was aborted due printing error");
                return;
            }
            

            m_journal.AddRecord(JournalRecordStatus.Container);
            _registrator.CommitCloseContainter(registationItem);
            m_stateSaver?.SaveState();

            if (m_honestSign != null)
            {
                m_honestSign.AggregationDataCollector.ClosePallet(GetLabel("container"));
            }

            UpdatePortionVariables();
            UpdateBoxVariables();
            UpdateContainterVariables();
            UpdateLabels();
        }

        /// <summary>
        /// Opens a modal editor only when portion variables of project scope exist; the box,
        /// container and operator versions below follow the same pattern on their own collections.
        /// </summary>
        private void UpdatePortionVariables()
        {
            var projectVariables = m_project.PortionVariables.Where(x => x.Scope == VariableScope.Project).ToList();
            if (projectVariables.Any())
            {
                using (var f = new VariablesEditForm(projectVariables))
                {
                    f.ShowDialog();
                }
            }
        }

        private void UpdateBoxVariables()
        {
            var projectVariables = m_project.BoxVariables.Where(x => x.Scope == VariableScope.Project).ToList();
            if (projectVariables.Any())
            {
                using (var f = new VariablesEditForm(projectVariables))
                {
                    f.ShowDialog();
                }
            }
        }
        private void UpdateContainterVariables()
        {
            var projectVariables = m_project.ContainterVariables.Where(x => x.Scope == VariableScope.Project).ToList();
            if (projectVariables.Any())
            {
                using (var f = new VariablesEditForm(projectVariables))
                {
                    f.ShowDialog();
                }
            }
        }



        /// <summary>
        /// Turns any exception from choosing or printing the label into a message and a false
        /// result. This includes ConstraintException from GetLabel when no product, template or
        /// layout is found, so callers can cancel their registration instead of catching.
        /// </summary>
        private async Task<bool> PrintSafeAsync(string labelTemplateType, int repeats)
        {
            var isPrinted = false;
            try
            {
                var labelTemplate = GetLabel(labelTemplateType);

                await _printer.PrintAsync(labelTemplate, repeats);
                isPrinted = true;
            }
            catch (PrintException e)
            {
                _logger.LogError((Exception)e, "Failed to print");
                XtraMessageBox.Show($"Ошибка печати!\r\nКод ошибки {e.PrintState}", string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            catch (ConstraintException e)
            {
                _logger.LogError(e, "Failed to print");
                XtraMessageBox.Show(e.Message, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to print");
                XtraMessageBox.Show(e.Message, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            return isPrinted;
        }

        /// <summary>
        /// Returns the first layout of the selected template whose Name contains the postfix
        /// (ordinal, case-sensitive). Example: with layouts named "... portion" and "... box",
        /// "box" picks the second. It throws ConstraintException when no product is selected or no
        /// layout matches.
        /// </summary>
        private Common.Label.LabelTemplate2024 GetLabel(string labelPostfix)
        {
            if (m_project.SelectedProduct == null)
            {
                throw new ConstraintException("Номенклатура не выбрана!");
            }

            if (cbTemplates.Items.Count == 0 && cbTemplates.SelectedItem == null)
            {
                throw new ConstraintException("У выбранного типа номенклатуры нет привязанных шаблонов этикетки!");
            }

            var t = ((Common.Label.Template)cbTemplates.SelectedItem).LabelTemplate2024s
                .FirstOrDefault(x => x.Name.Contains(labelPostfix));

            if (t == null)
            {
                throw new ConstraintException("Не найден макет этикетки!");
            }

            return t;
        }

        /// <summary>
        /// Moves to the next product and stops at the last item.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            var index = cbProducts.SelectedIndex;
            index++;
            if (index <= cbProducts.Items.Count - 1)
            {
                cbProducts.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Moves to the previous product; at index 0, or with no selection, nothing changes.
        /// </summary>
        private void simpleButton3_Click(object sender, EventArgs e)
        {
            var index = cbProducts.SelectedIndex;
            index--;
            if (index >= 0)
            {
                cbProducts.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Moves to the next operator; the selection change saves state and may open the operator
        /// variable editor.
        /// </summary>
        private void bttnOperatorRight_Click(object sender, EventArgs e)
        {
            var index = cbOperators.SelectedIndex;
            index++;
            if (index <= cbOperators.Items.Count - 1)
            {
                cbOperators.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Moves to the previous operator, stopping at the first.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            var index = cbOperators.SelectedIndex;
            index--;
            if (index >= 0)
            {
                cbOperators.SelectedIndex = index;
            }
        }


        /// <summary>
        /// Asks first, with No as the default. A Started run is paused before the form opens, so
        /// the loop stops after its current label. Only an OK with actual updates resets the page
        /// to Stopped with a full remaining count and saves state.
        /// </summary>
        private void sbttnWorkTimeSettings_Click(object sender, EventArgs e)
        {

            if (XtraMessageBox.Show("При изменении параметров маркировка будет сброшена. Продолжить?", "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }



            if (_state == CurrentState.Started)
            {
                _state = CurrentState.Paused;
            }

            using (var f = new WorkTimeSettingsFormEx(m_project, m_stateSaver))
            {
                var dr = f.ShowDialog();

                if (dr == DialogResult.OK && f.IsUpdated)
                {

                    _state = CurrentState.Stopped;
                    m_needToPrintLabels = m_requiredLabels;
                    m_stateSaver?.SaveState();
                    UpdateLabels();
                }
            }

        }

        /// <summary>
        /// Null while nothing is selected, so only a real selection updates the operator, opens its
        /// variables and saves state.
        /// </summary>
        private void cbOperators_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbOperators.SelectedItem != null)
            {
                var t = (CommonItemComboBoxItem)cbOperators.SelectedItem;
                m_project.SelectedOperator = t.DataRow;

                UpdateOperatorVariables();
                m_stateSaver?.SaveState();
            }
        }
        private void UpdateOperatorVariables()
        {
            var projectVariables = m_project.OperatorVariables.Where(x => x.Scope == VariableScope.Project).ToList();
            if (projectVariables.Any())
            {
                using (var f = new VariablesEditForm(projectVariables))
                {
                    f.ShowDialog();
                }
            }
        }



        /// <summary>
        /// Sets the product and, when boxes or pallets are enabled and the matching column exists,
        /// copies its per-total counts into the controls. Those values must lie between 0 and the
        /// controls' Maximum, or the assignment throws.
        /// </summary>
        private void cbProducts_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_project.SelectedProduct = ((CommonItemComboBoxItem)cbProducts.SelectedItem).DataRow;

            if (this.m_project.ProjectSettings.BoxEnabled == true && 
                m_project.DataSet.Tables["Products"].Columns.Contains("SPPortionCountField"))
            {
                numericUpDown_NumberOfServingsToTotal.Value = (int)m_project.SelectedProduct["SPPortionCountField"];
            }

            if (this.m_project.ProjectSettings.ContainerEnabled == true && 
                m_project.DataSet.Tables["Products"].Columns.Contains("SPBoxCountField"))
            {
                numericUpDown_NumberOfBoxesToTotal.Value = (int)m_project.SelectedProduct["SPBoxCountField"];
            }
        }

        /// <summary>
        /// Sets both counts, so changing the value while paused restarts the count. Example: 3 left
        /// of 10, changed to 12, resumes with 12.
        /// </summary>
        private void nudValue_ValueChanged(object sender, EventArgs e)
        {
            m_needToPrintLabels = m_requiredLabels = (int)nudValue.Value;
        }

        /// <summary>
        /// Raises the servings limit used for box closing and the divisibility check.
        /// </summary>
        private void simpleButton_NumberOfServingsToTotal_Right_Click(object sender, EventArgs e)
        {
            numericUpDown_NumberOfServingsToTotal.Value++;
        }

        /// <summary>
        /// Stops at 0. There, box closing falls back to SPPortionCountField when that column
        /// exists, and otherwise stops.
        /// </summary>
        private void simpleButton_NumberOfServingsToTotal_Left_Click(object sender, EventArgs e)
        {
            if (numericUpDown_NumberOfServingsToTotal.Value != 0)
            {
                numericUpDown_NumberOfServingsToTotal.Value--;
            }
        }

        /// <summary>
        /// Raises the boxes limit used for pallet closing and the second divisibility check.
        /// </summary>
        private void simpleButton_NumberOfBoxesToTotal_Right_Click(object sender, EventArgs e)
        {
            numericUpDown_NumberOfBoxesToTotal.Value++;
        }

        /// <summary>
        /// Stops at 0; pallet closing then falls back to SPBoxCountField or stops.
        /// </summary>
        private void simpleButton_NumberOfBoxesToTotal_Left_Click(object sender, EventArgs e)
        {
            if (numericUpDown_NumberOfBoxesToTotal.Value != 0)
            {
                numericUpDown_NumberOfBoxesToTotal.Value--;
            }
        }

        /// <summary>
        /// Rebuilds the product list for the type, sorted by name, and the template list from the
        /// templates table rows linked to it. Template names are matched against
        /// m_project.Templates, and names without a match are skipped.
        /// </summary>
        private void cbProductTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbProductTypes.SelectedItem != null)
            {
                var id = ((CommonItemComboBoxItem)cbProductTypes.SelectedItem).Id;

                cbProducts.Items.Clear();

                m_products = m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>()
                    .Where(x => (int)x["IdProductType"] == id)
                    .Select(
                    x => new CommonItemComboBoxItem()
                    {
                        Id = (int)x["Id"],
                        Name = (string)x["Name"],
                        DataRow = x
                    })
                .OrderBy(x => x.Name).ToArray();

                cbProducts.Items.AddRange(m_products);
                // First() cannot fail here, since NextInit lists only types that have products;
                // selecting it raises cbProducts_SelectedIndexChanged.
                cbProducts.SelectedItem = m_products.First();

                //Templates
                cbTemplates.Items.Clear();
                if (!m_project.DataSet.Tables.Contains(Project.TemplatesTableName))
                {
                    XtraMessageBox.Show("У выбранного типа номенклатуры нет привязанных шаблонов этикетки",
                        "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    var linksTemplates = m_project.DataSet.Tables[Project.TemplatesTableName].Rows.OfType<DataRow>()
                        .Where(x => (int)x[Project.TemplatesTable_IdProductTypeFieldName] == id).ToList();

                    // Returns with cbTemplates empty, so GetLabel fails until another type is
                    // chosen.
                    if (linksTemplates.Count == 0)
                    {
                        XtraMessageBox.Show("У типа номенклатуры нет привязанных шаблонов этикетки",
                            "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }


                    linksTemplates.ForEach(x =>
                    {
                        var t = m_project.Templates.FirstOrDefault(y => y.Name == (string)x["Name"]);
                        if (t != null)
                        {
                            cbTemplates.Items.Add(t);
                        }
                    });

                    if (cbTemplates.Items.Count > 0)
                    {
                        cbTemplates.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Steps to the previous product type, which refills the products and templates.
        /// </summary>
        private void simpleButton6_Click(object sender, EventArgs e)
        {
            var index = cbProductTypes.SelectedIndex;
            index--;
            if (index >= 0)
            {
                cbProductTypes.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Steps to the next product type, stopping at the last item.
        /// </summary>
        private void simpleButton7_Click(object sender, EventArgs e)
        {
            var index = cbProductTypes.SelectedIndex;
            index++;
            if (index <= cbProductTypes.Items.Count - 1)
            {
                cbProductTypes.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Steps to the previous template; the next run's labels come from it.
        /// </summary>
        private void simpleButton8_Click(object sender, EventArgs e)
        {
            var index = cbTemplates.SelectedIndex;
            index--;
            if (index >= 0)
            {
                cbTemplates.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Steps to the next template, stopping at the last item.
        /// </summary>
        private void simpleButton9_Click(object sender, EventArgs e)
        {
            var index = cbTemplates.SelectedIndex;
            index++;
            if (index <= cbTemplates.Items.Count - 1)
            {
                cbTemplates.SelectedIndex = index;
            }
        }
    }
}
