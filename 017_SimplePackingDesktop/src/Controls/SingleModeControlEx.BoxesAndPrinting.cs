/*
 * Handles box and pallet closing, label and packing-slip printing, the progress labels and
 * teardown for the single-mode packing screen. Closing a box or pallet follows a begin, print,
 * commit order on m_registrator. An id is taken first, then the optional packing slip and the
 * label are printed. A label print failure cancels that id and rolls back the work-status close;
 * success journals, commits, saves state and refreshes the counters. All label printing goes
 * through PrintSafeAsync, which picks a template by a name fragment, prints it and shows the
 * rendered preview in the image slider.
 */
using Melvania.ScaleLib;
using Bs.ComScanner;
using Melvania.Logs;
using Common;
using Common.Label;
using FluentResults;
using HonestSign;
using HonestSign.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Microsoft.Win32;
using Newtonsoft.Json;
using SimplePacking.Model.OperatorWorkplace.Services;
using SimplePacking.Presenter.OperatorWorkplace;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Bs.UsbScanner;
using Microsoft.Extensions.Logging;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using DialogResult = System.Windows.Forms.DialogResult;

namespace SimplePackingDesktop.Controls
{
    public partial class SingleModeControlEx : XtraUserControl, IHonestSignControl
    {
        #region InternalMethods

        /// <summary>
        /// Closes the open box: checks the guards, asks for confirmation, prints, commits, then may
        /// chain into closing the pallet when the product's pallet target is reached.
        /// </summary>
        private async void CloseBoxCommand(bool skipDialog)
        {
            if (!m_project.ProjectSettings.BoxEnabled)
            {
                _logger.LogWarning("the command was aborted due to Project Settings");
                return;
            }

            // A box with no registered portions cannot be closed; the operator gets a warning and
            // nothing is begun on the registrator.
            if (m_registrator.PortionCount == 0)
            {
                _logger.LogWarning("the command was aborted because a box is empty");
                MessageBox.Show("Ящик пуст!", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Confirmation is asked only when the caller did not skip it and fast box closing is
            // off; any answer other than Yes leaves the box open.
            if (!skipDialog && !Settings.Instance.FastBoxClosing &&
                XtraMessageBox.Show("Закрыть ящик?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                DialogResult.Yes)
            {
                return;
            }

            // The tara is the explicitly chosen box tara, or else the Containers row whose Id
            // equals the product's IdContainerBox; both casts unbox, so those columns must hold
            // int values.
            m_project.SelectedTara = m_project.SelectedBoxTara ?? m_project.DataSet.Tables["Containers"].AsEnumerable()
                .FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerBox"]);

            // The id from BeginCloseBox must end in either Cancel or CommitCloseBox; each failure
            // path below cancels it together with CancelCloseBox so the registrator and the pallet
            // model stay in step.
            var id = m_registrator.BeginCloseBox();

            if (WorkStatusSettings.Instance.IsAutomaticallyPrintsAPackingSlipOnTheBox)
            {
                var list = new List<Box> { m_workStatus.CurrentPallet.CurrentBox };
                // A blank or missing template path skips the slip without a message, while an
                // exception from loading or printing it aborts the whole close.
                if (!string.IsNullOrWhiteSpace(WorkStatusSettings.Instance.BoxPackingListTemplate) &&
                    File.Exists(WorkStatusSettings.Instance.BoxPackingListTemplate))
                {
                    try
                    {
                        using var report = XtraReport.FromFile(WorkStatusSettings.Instance.BoxPackingListTemplate, true);
                        report.DataSource = list;
                        using var tool = new ReportPrintTool(report);
                        tool.PrinterSettings.PrinterName = WorkStatusSettings.Instance.PrinterName;
                        // The copy count is narrowed to short because that is the type of
                        // PrinterSettings.Copies.
                        tool.PrinterSettings.Copies = (short)WorkStatusSettings.Instance.CountCopiesOnTheBox;
                        tool.Print();
                    }
                    catch (Exception exc)
                    {
                        _logger.LogError(exc, "Failed to print");
                        XtraMessageBox.Show(exc.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_registrator.Cancel(id);
                        m_workStatus.CurrentPallet.CancelCloseBox();
                        return;
                    }
                }
            }

            // The pattern "is false" matches only a false result; PrintLabelOnBoxSafeAsync reports
            // failures itself and returns false instead of throwing.
            if (await PrintLabelOnBoxSafeAsync() is false)
            {
                m_registrator.Cancel(id);
                m_workStatus.CurrentPallet.CancelCloseBox();
                return;
            }

            // After a successful print the order is journal, registrator commit, model close,
            // aggregation hand-off with the box template, then persisted state.
            m_journal.AddRecord(JournalRecordStatus.CloseBox);
            m_registrator.CommitCloseBox(id);
            m_workStatus.CurrentPallet.CloseBox();
            m_honestSign?.AggregationDataCollector.CloseBox(GetLabel("box"));
            m_stateSaver?.SaveState();

            UpdatePortionVariables();
            UpdateBoxVariables();
            UpdateLabels();

            // Weight rule for auto-closing the pallet. Example: a target of 10 and a pallet net
            // weight of 10.5 after this box closes the pallet, passing skipDialog through.
            if (m_project.ProjectSettings.BoxEnabled &&
                m_project.DataSet.Tables["Products"].Columns.Contains("SPBoxWeightField"))
            {
                decimal boxWeight;
                var variable = GetNomenclatureVariable("SPBoxWeightField");
                if (variable != null)
                    boxWeight = Convert.ToDecimal(variable.Value);
                else
                    boxWeight = (decimal)m_project.SelectedProduct["SPBoxWeightField"];

                if (boxWeight > 0)
                {
                    // ClosePalletCommand is async void and not awaited, so it runs up to its first
                    // await and then continues on its own.
                    if (m_workStatus.CurrentPallet.NetWeight >= boxWeight) ClosePalletCommand(skipDialog);
                }
                // Once a positive weight target exists the method ends here, so the count rule
                // below is not consulted even when the pallet stayed open.
                if (boxWeight > 0) return;
            }

            if (m_project.ProjectSettings.BoxEnabled &&
                m_project.DataSet.Tables["Products"].Columns.Contains("SPBoxCountField"))
            {
                int boxCount;
                var variable = GetNomenclatureVariable("SPBoxCountField");
                if (variable != null)
                    boxCount = Convert.ToInt32(variable.Value);
                else
                    boxCount = (int)m_project.SelectedProduct["SPBoxCountField"];

                if (boxCount > 0)
                {
                    // Only exact equality triggers the close. Example: a target of 4 closes the
                    // pallet right after the fourth box is committed.
                    if (m_registrator.BoxCount == boxCount) ClosePalletCommand(skipDialog);
                }
            }
        }

        /// <summary>
        /// Closes the current pallet with the same begin, print, commit pattern as boxes, after
        /// checking that no box is half filled and the pallet is not empty.
        /// </summary>
        private async void ClosePalletCommand(bool skipDialog)
        {
            if (!m_project.ProjectSettings.ContainerEnabled)
            {
                _logger.LogWarning("the command was aborted due to Project Settings");
                return;
            }

            // Portions still in the open box must be closed into a box before the pallet can be
            // closed.
            if (m_registrator.PortionCount != 0)
            {
                _logger.LogWarning("the command was aborted because a box is not empty");
                XtraMessageBox.Show("Сначала закройте ящик!", string.Empty, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            if (m_registrator.BoxCount == 0)
            {
                _logger.LogWarning("the command was aborted because a pallet is empty");
                XtraMessageBox.Show("Палета пуста!", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!skipDialog && !Settings.Instance.FastPalletClosing &&
                XtraMessageBox.Show("Закрыть палету?", string.Empty,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                _logger.LogWarning("the command was aborted due to user selection");
                return;
            }

            // The tara falls back to the Containers row matching the product's IdContainerPallet
            // when no container tara was chosen.
            m_project.SelectedTara = m_project.SelectedContainerTara ??
                                     m_project.DataSet.Tables["Containers"].AsEnumerable().FirstOrDefault(x =>
                                         (int)x["Id"] ==
                                         (int)m_project.SelectedProduct["IdContainerPallet"]);

            var id = m_registrator.BeginClosePallet();

            if (WorkStatusSettings.Instance.IsAutomaticallyPrintsAPackingSlipOnThePallet)
            {
                // The slip's data source is a one-element list holding the current pallet, and the
                // slip is printed before the label.
                var list = new List<Pallet> { m_workStatus.CurrentPallet };
                if (!string.IsNullOrWhiteSpace(WorkStatusSettings.Instance.PalletPackingListTemplate) &&
                    File.Exists(WorkStatusSettings.Instance.PalletPackingListTemplate))
                {
                    using var report = XtraReport.FromFile(WorkStatusSettings.Instance.PalletPackingListTemplate, true);
                    report.DataSource = list;
                    using var tool = new ReportPrintTool(report);
                    tool.PrinterSettings.PrinterName = WorkStatusSettings.Instance.PrinterName;
                    tool.PrinterSettings.Copies = (short)WorkStatusSettings.Instance.CountCopiesOnThePallet;
                    tool.Print();
                }
            }

            // A failed label print cancels the registrator id and the work-status pallet close,
            // leaving the pallet open.
            if (await PrintLabelOnPalletSafeAsync() is false)
            {
                m_registrator.Cancel(id);
                m_workStatus.CancelClosePalett();

                _logger.LogWarning("the command was aborted due printing error");
                return;
            }

            // State is saved right after the commit, before the work-status pallet is closed and
            // the aggregation collector is told.
            m_journal.AddRecord(JournalRecordStatus.ClosePallet);
            m_registrator.CommitCloseContainter(id);
            m_stateSaver?.SaveState();

            m_workStatus.ClosePalett();
            m_honestSign?.AggregationDataCollector.ClosePallet(GetLabel("container"));
            UpdatePortionVariables();
            UpdateBoxVariables();
            UpdateContainterVariables();
            UpdateLabels();
        }

        /// <summary>
        /// Prints the template whose name contains "container", using the project's container
        /// repeat count.
        /// </summary>
        private async Task<bool> PrintLabelOnPalletSafeAsync()
        {
            return await PrintSafeAsync("container",
                m_project.ProjectSettings.ContainerRepeats);
        }

        /// <summary>
        /// Prints one label kind and reports success as a bool; every exception is logged and shown
        /// to the operator, so callers only branch on the result.
        /// </summary>
        private async Task<bool> PrintSafeAsync(string labelTemplateType, int repeats)
        {
            var isPrinted = false;
            try
            {
                string path;
                var labelTemplate = GetLabel(labelTemplateType);
                // The template is offered to the aggregation collector before printing, and only
                // when that collector exists.
                m_honestSign?.AggregationDataCollector.AddIfFound(labelTemplate);
                // PrintAsync returns a path to a rendered preview, which may be empty or point to
                // no file.
                path = await m_printer.PrintAsync(labelTemplate, repeats);

                // When the slider already holds 64 images it is emptied before adding, so it never
                // holds more than 64 previews.
                if (imageSlider1.Images.Count == 64)
                    imageSlider1.Images.Clear();

                if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                {
                    // Reading the bytes into a MemoryStream first means the Image is not tied to
                    // the preview file on disk.
                    imageSlider1.Images.Add(Image.FromStream(new MemoryStream(File.ReadAllBytes(path))));
                    imageSlider1.CurrentImageIndex = imageSlider1.Images.Count - 1;
                }

                // Reached only when template lookup and printing both completed without throwing.
                isPrinted = true;
            }
            catch (PrintException exc)
            {
                // Printer failures show the PrintState code, while template lookup errors from
                // GetLabel arrive as ConstraintException and show their own message.
                _logger.LogError(exc, "Failed to print");
                XtraMessageBox.Show($"Ошибка печати!\r\nКод ошибки {exc.PrintState}", string.Empty, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (ConstraintException exc)
            {
                _logger.LogError(exc, "Failed to print");
                XtraMessageBox.Show(exc.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exc)
            {
                _logger.LogError(exc, "Failed to print");
                XtraMessageBox.Show(exc.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return isPrinted;
        }

        /// <summary>
        /// Resolves the label template for a kind such as "box", "container" or "portion" from the
        /// template set selected in cbTemplates, throwing ConstraintException when it cannot.
        /// </summary>
        private LabelTemplate2024 GetLabel(string labelPostfix)
        {
            if (m_project.SelectedProduct == null)
                throw new ConstraintException("Номенклатура не выбрана!");

            if (cbTemplates.Properties.Items.Count == 0 && cbTemplates.SelectedItem == null)
                throw new ConstraintException("У выбранного типа номенклатуры нет привязанных шаблонов этикетки!");

            // Takes the first template whose Name contains the postfix, using a case-sensitive
            // match; with names "label_box" and "label_container", "box" picks the first.
            var labelTemplate = ((Template)cbTemplates.SelectedItem).LabelTemplate2024s
                .FirstOrDefault(x => x.Name.Contains(labelPostfix));


            if (labelTemplate == null)
                throw new ConstraintException("Не найден макет этикетки!");

            return labelTemplate;
        }

        /// <summary>
        /// Prints the template whose name contains "box", with the project's box repeat count.
        /// </summary>
        private async Task<bool> PrintLabelOnBoxSafeAsync()
        {
            return await PrintSafeAsync("box", m_project.ProjectSettings.BoxRepeats);
        }

        /// <summary>
        /// Refreshes the box, pallet and total labels, re-entering itself on the UI thread when
        /// called from another thread.
        /// </summary>
        private void UpdateLabels()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(UpdateLabels));
                return;
            }

            UpdateBoxLabels();
            UpdatePalletLabels();
            // Totals are net and gross weights summed over every pallet in the work status, shown
            // without a fixed format.
            lblTotalInfo_WeightNet.Text = $"{m_workStatus.Pallets.Sum(x => x.NetWeight)}";
            lblTotalInfo_WeightGross.Text = $"{m_workStatus.Pallets.Sum(x => x.GrossWeight)}";
        }

        /// <summary>
        /// Shows the open box's weights and portion count, plus done, required and remaining values
        /// when the product defines a target.
        /// </summary>
        private void UpdateBoxLabels()
        {
            lblBoxInfo_WeightNet.Text = m_workStatus.CurrentPallet.CurrentBox.NetWeight.ToString("N3");
            lblBoxInfo_WeightGross.Text = m_workStatus.CurrentPallet.CurrentBox.GrossWeight.ToString("N3");
            lblPortionCount.Text = m_workStatus.CurrentPallet.CurrentBox.PortionCount.ToString("N0");

            var show = true;
            int portionCount = 0;
            decimal? portionWeight = 0m;

            // The count target comes from a nomenclature variable when one exists, else from the
            // product's SPPortionCountField column.
            if (m_project.ProjectSettings.BoxEnabled &&
                m_project.DataSet.Tables["Products"].Columns.Contains("SPPortionCountField"))
            {
                var variable = GetNomenclatureVariable("SPPortionCountField");
                if (variable != null)
                    portionCount = Convert.ToInt32(variable.Value);
                else
                    portionCount = Convert.ToInt32(m_project.SelectedProduct[
                    "SPPortionCountField"]);

                // Example: a target of 10 with 7 portions packed shows 7 done, 10 required and 3
                // remaining.
                if (portionCount > 0)
                {
                    lblBoxInfo_Done.Text = $"{m_workStatus.CurrentPallet.CurrentBox.PortionCount} шт.";
                    lblBoxInfo_Required.Text = $"{portionCount} шт.";
                    lblBoxInfo_Remains.Text = $"{portionCount - m_workStatus.CurrentPallet.CurrentBox.PortionCount} шт.";
                }
                else
                    show = false;
            }

            // A weight target, when present, overwrites the count texts. Example: a target of 12.5
            // with a net weight of 9.2 shows 3.3 kg remaining.
            if (m_project.ProjectSettings.BoxEnabled &&
                m_project.DataSet.Tables["Products"].Columns.Contains("SPPortionWeightField"))
            {
                var variable = GetNomenclatureVariable("SPPortionWeightField");
                if (variable != null)
                    portionWeight = Convert.ToDecimal(variable.Value);
                else
                    portionWeight = Convert.ToDecimal(m_project.SelectedProduct["SPPortionWeightField"]);

                if (portionWeight > 0)
                {
                    lblBoxInfo_Done.Text = $"{m_workStatus.CurrentPallet.CurrentBox.NetWeight} кг.";
                    lblBoxInfo_Required.Text = $"{portionWeight} кг.";
                    lblBoxInfo_Remains.Text =
                        $"{portionWeight - m_workStatus.CurrentPallet.CurrentBox.NetWeight} кг.";
                }
                else
                    show = false;
            }
            else
                show = false;

            // The three labels are visible only when the weight column exists with a positive
            // target and any count target that was read is also positive.
            lblBoxInfo_Required.Visible = lblBoxInfo_Remains.Visible = lblBoxInfo_Done.Visible = show;
        }

        /// <summary>
        /// Mirrors UpdateBoxLabels for the pallet, comparing box count and pallet net weight with
        /// the product's targets, read only when boxes are enabled.
        /// </summary>
        private void UpdatePalletLabels()
        {
            lblPalletInfo_WeightNet.Text = m_workStatus.CurrentPallet.NetWeight.ToString("N3");
            lblPalletInfo_WeightGross.Text = m_workStatus.CurrentPallet.GrossWeight.ToString("N3");
            lblPalletInfo_BoxCount.Text = m_workStatus.CurrentPallet.BoxCount.ToString();

            var show = true;
            int boxCount = 0;
            decimal? boxWeight = 0m;

            if (m_project.ProjectSettings.BoxEnabled &&
                m_project.DataSet.Tables["Products"].Columns.Contains("SPBoxCountField"))
            {
                var variable = GetNomenclatureVariable("SPBoxCountField");
                if (variable != null)
                    boxCount = Convert.ToInt32(variable.Value);
                else
                    boxCount = Convert.ToInt32(m_project.SelectedProduct["SPBoxCountField"]);

                if (boxCount > 0)
                {
                    lblPalletInfo_Done.Text = $"{m_workStatus.CurrentPallet.BoxCount} шт.";
                    lblPalletInfo_Required.Text = $"{boxCount} шт.";
                    lblPalletInfo_Remains.Text = $"{boxCount - m_workStatus.CurrentPallet.BoxCount} шт.";
                }
                else
                    show = false;
            }

            if (m_project.ProjectSettings.BoxEnabled &&
                m_project.DataSet.Tables["Products"].Columns.Contains("SPBoxWeightField"))
            {
                var variable = GetNomenclatureVariable("SPBoxWeightField");
                if (variable != null)
                    boxWeight = Convert.ToDecimal(variable.Value);
                else
                    boxWeight = Convert.ToDecimal(m_project.SelectedProduct["SPBoxWeightField"]);

                if (boxWeight > 0)
                {
                    lblPalletInfo_Done.Text = $"{m_workStatus.CurrentPallet.NetWeight} кг.";
                    lblPalletInfo_Required.Text = $"{boxWeight} кг.";
                    lblPalletInfo_Remains.Text =
                        $"{boxWeight - m_workStatus.CurrentPallet.NetWeight} кг.";
                }
                else
                    show = false;
            }
            else
                show = false;

            lblPalletInfo_Required.Visible = lblPalletInfo_Remains.Visible = lblPalletInfo_Done.Visible = show;
        }

        #endregion

        /// <summary>
        /// Prints a portion label. Repeats come from project settings unless the product has a
        /// non-null SPPrintCountField, where a nomenclature variable takes precedence over the
        /// column.
        /// </summary>
        private async Task<bool> PrintLabelOnPortionSafeAsync()
        {
            var repeats = m_project.ProjectSettings.PortionRepeats;
            if (m_project.DataSet.Tables["Products"].Columns.Contains("SPPrintCountField") &&
                m_project.SelectedProduct["SPPrintCountField"] != DBNull.Value)
            {
                var variable = GetNomenclatureVariable("SPPrintCountField");
                if (variable != null)
                    repeats = Convert.ToInt32(variable.Value);
                else
                    repeats = Convert.ToInt32(m_project.SelectedProduct["SPPrintCountField"]);
            }

            // With portion label printing turned off this returns true, so callers carry on as
            // though the label was printed.
            if (Settings.Instance.IsPrintPortionLabel is false)
            {
                return true;
            }

            return await PrintSafeAsync("portion", repeats);
        }

        /// <summary>
        /// Checks a weight against the nomenclature variables named for minimum and maximum weight;
        /// limits are inclusive, so 0.500 passes a minimum of 0.500 while 0.480 is rejected.
        /// </summary>
        private bool CheckForPoritionWeightInRange(decimal portionWeight)
        {
            try
            {
                var variable = m_project.PortionVariables
                                           .FirstOrDefault(x => x.Scope == VariableScope.Nomenclature && x.Name == "Минимальный вес");
                if (variable != null)
                {
                    var minimum = variable.Value;
                    if (portionWeight < (decimal)minimum)
                        throw new ConstraintException($"Вес {portionWeight:N3} меньше чем\r\nминимально допустимый {variable:N3}");
                }
                variable = m_project.PortionVariables
                                           .FirstOrDefault(x => x.Scope == VariableScope.Nomenclature && x.Name == "Максимальный вес");
                if (variable != null)
                {
                    var maximum = variable.Value;
                    if (portionWeight > (decimal)maximum)
                        throw new ConstraintException($"Вес {portionWeight:N3} больше чем\r\nмаксимально допустимый {variable:N3}");
                }

                // Also returned when neither limit variable exists, so an unconfigured product
                // accepts any weight.
                return true;
            }
            catch (ConstraintException exc)
            {
                _logger.LogError(exc, "Failed to print");
                XtraMessageBox.Show($"Ошибка!\r\n" + exc.Message, string.Empty, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // The rejection is shown to the operator here, so callers only need the false
                // result.
                return false;
            }
        }

        /// <summary>
        /// Builds the PLU keyboard panel, binding a USB scanner when the configured device is
        /// attached and PLU keyboard use is enabled.
        /// </summary>
        private void AddPLUKeyboard()
        {
            var actualPLUKeyboard = USBScanner.GetUSBDevices()
                                              .FirstOrDefault(usbDevice => usbDevice.ID == Settings.Instance.PLUKeyboard);
            if (actualPLUKeyboard != null && Settings.Instance.IsUsedPLUKeyboard)
            {
                m_usbScanner = new USBScanner(actualPLUKeyboard);
            }
            // The control is created even when no device matched, receiving whatever m_usbScanner
            // currently holds.
            m_pluKeyboardControl = new PLUKeyboardControl(m_project, m_usbScanner);
            ChangePLUKeyboatdLocation();
            groupControl5.Controls.Add(m_pluKeyboardControl);

            m_pluKeyboardControl.ProductChangeEvent += PluKeyboardControl_ProductChangeEvent;
        }

        private void ChangePLUKeyboatdLocation()
        {
            if (m_pluKeyboardControl == null) return;

            // Centers the control horizontally. Example: a group width of 500 and a control width
            // of 300 place it at x = 100, 5 pixels from the top.
            var x = (groupControl5.Width - m_pluKeyboardControl.Width) / 2;
            m_pluKeyboardControl.Location = new Point(x, 5);
        }

        /// <summary>
        /// Applies a product picked on the PLU keyboard, and may register a portion right away.
        /// Picks made while paused are ignored.
        /// </summary>
        private void PluKeyboardControl_ProductChangeEvent(DataRow productDataRow)
        {
            if (m_isPause)
            {
                return;
            }

            // The "as int?" yields null for DBNull or a non-int value, in which case no product
            // type matches and the combo is left as is.
            var productTypeId = productDataRow["IdProductType"] as int?;
            var item = m_productTypes.FirstOrDefault(x => x.Id == productTypeId);
            if (item != null)
            {
                cbProductType.SelectedItem = item;
            }

            m_project.SelectedProduct = productDataRow;
            UpdateTaraLabel();
            UpdateProductButton();
            UpdateNomenclatureVariables();
            if (m_printOnScanner)
            {
                // Uses the current scale weight, or zero when there is no weight processor or no
                // reading.
                RegisterPortionCommand(_weightProcessor?.Weight?.Weight ?? 0.0M);
            }
        }

        private void UpdateProductButton()
        {
            var productComboItem = cbProducts.Properties.Items.OfType<CommonItemComboBoxItem>()
                .ToList()
                .FirstOrDefault(p => p.Id == (int)m_project.SelectedProduct["Id"]);
            if (productComboItem != null)
            {
                ProductsComboBoxSelectItem(productComboItem);
            }
        }

        private void ProductsComboBoxSelectItem(object item)
        {
            // Setting the selection is marshalled to the combo's thread when needed.
            void SelectProductId() => cbProducts.SelectedItem = item;

            if (cbProducts.InvokeRequired)
                cbProducts.Invoke(new Action(SelectProductId));
            else
                SelectProductId();
        }

        /// <summary>
        /// Tears the control down: events are unhooked before each device is disposed so no handler
        /// runs on a released object.
        /// </summary>
        public async void Deinitialize()
        {
            timer.Stop();
            SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;

            // Counters are saved first because m_workStatus is set to null at the end.
            if (Settings.Instance.IsSingleModeSaveCounters && m_workStatus != null)
                m_workStatus.Save(m_workStatusFileName);

            if (m_scanner != null)
            {
                m_scanner.OnReadBarcode -= M_scanner_OnReadBarcodeAsync;
                m_scanner.Dispose();

                _logger.LogInformation("Scanner stop");
            }

            if (_scaleControl != null)
            {
                _scaleControl.WeightChanged -= ScaleControl_OnWeightChanged;
                // The scale is disposed on a long-running task so the UI thread is not blocked
                // while it shuts down.
                await Task.Factory.StartNew(() => { _scaleControl.Dispose(); }, CancellationToken.None,
                    TaskCreationOptions.LongRunning, TaskScheduler.Current);
                _scaleControl = null;
            }

            if (m_pluKeyboardControl != null)
            {
                m_pluKeyboardControl.ProductChangeEvent -= PluKeyboardControl_ProductChangeEvent;
                m_pluKeyboardControl.DeInit();
                if (groupControl5.Controls.Contains(m_pluKeyboardControl))
                {
                    groupControl5.Controls.Remove(m_pluKeyboardControl);
                }

                m_pluKeyboardControl = null;
            }

            if (_weightProcessor != null)
            {
                _weightProcessor.Print -= WeightProcessor_OnPrint;
                _weightProcessor = null;
            }

            if (m_printer != null)
                m_printer.Dispose();

            m_registrator = null;
            m_resolver = null;

            if (m_journalWriter != null) m_journalWriter = null;

            if (imageSlider1 != null)
            {
                // Images keep their GDI+ resources until disposed, so they are disposed before
                // being cleared.
                foreach (Image x in imageSlider1.Images) x.Dispose();
                imageSlider1.Images.Clear();
            }

            m_workStatus = null;
        }

        /// <summary>
        /// Shows the current date and time, re-entering itself on the UI thread when the timer
        /// fires elsewhere.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { Timer_Tick(sender, e); }));
                return;
            }

            lcDateTime.Text = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        }

        private void groupControl5_SizeChanged(object sender, EventArgs e)
        {
            ChangePLUKeyboatdLocation();
            ChangeImageSliderLocation();
        }

        /// <summary>
        /// Registers a portion with the current weight, or zero when no reading is available.
        /// </summary>
        private void sbttnPrint_Click(object sender, EventArgs e)
        {
            RegisterPortionCommand(_weightProcessor?.Weight?.Weight ?? 0.0M);
        }

        private void sbttnCancel_Click(object sender, EventArgs e)
        {
            CancelCommand(false);
        }

        private async void sbttnRepeate_ClickAsync(object sender, EventArgs e)
        {
            await RepeatCommandAsync();
        }

        private void sbttnBox_Click(object sender, EventArgs e)
        {
            CloseBoxCommand(false);
        }

        private void sbttnPallet_Click(object sender, EventArgs e)
        {
            ClosePalletCommand(false);
        }

        /// <summary>
        /// The tara label is refreshed only when the settings form closes with OK.
        /// </summary>
        private void sbttnVariables_Click(object sender, EventArgs e)
        {
            using var f = new WorkTimeSettingsFormEx(m_project, m_stateSaver);
            if (f.ShowDialog() == DialogResult.OK) UpdateTaraLabel();
        }

        private void sbttnPause_Click(object sender, EventArgs e)
        {
            // Portion input from the PLU keyboard is ignored while the pause dialog is open, and
            // stays ignored if it closes with anything other than OK.
            m_isPause = true;
            using var f = new PauseForm();
            if (f.ShowDialog() == DialogResult.OK)
            {
                m_isPause = false;
            }
        }

        private void sbttnProductLeft_Click(object sender, EventArgs e)
        {
            // No wrap-around: at index 0 the new value is -1 and is not applied.
            var index = cbProducts.SelectedIndex;
            index--;
            if (index >= 0)
            {
                cbProducts.SelectedIndex = index;
            }
        }

        private void sbttnProductRight_Click(object sender, EventArgs e)
        {
            var index = cbProducts.SelectedIndex;
            index++;
            // At the last item the index would pass Count - 1, so the selection stays put.
            if (index <= cbProducts.Properties.Items.Count - 1)
            {
                cbProducts.SelectedIndex = index;
            }
        }
    }
}
