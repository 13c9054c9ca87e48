/*
 * Handles the operator's scanner input, scale weighings and undo/repeat commands for
 * single-workplace packing, and turns them into selections, registered portions and printed
 * labels. A scanned string is tested in a fixed order: service commands first, then template
 * codes, operators, products, containers, and finally a barcode carrying both product code and
 * weight. Portions reach RegisterPortionCommand from the scanner or from the weight processor.
 * That method checks the weight, records the portion in m_registrator and m_workStatus, prints,
 * and rolls both back if printing fails. The methods share the selections on m_project, so a
 * product must be selected before a portion is registered. m_isPrintingDueWeightProcessor makes
 * weighings that arrive during a print get skipped.
 */
using DevExpress.XtraEditors;
using HonestSign;
using HonestSign.Controls;
using Microsoft.Extensions.Logging;
using SimplePacking.Model.OperatorWorkplace;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Контроллер пользовательского взаимодействия упаковки продукции в режиме
    /// с одним рабочим местом
    /// </summary>
    public partial class SingleModeControlEx : DevExpress.XtraEditors.XtraUserControl, IProjectBaseControl, IHonestSignControl
    {
        /// <summary>
        /// Each branch ends with return, so the first match wins. For example, a string that equals
        /// both an operator and a product identifier selects only the operator, and one starting
        /// with "BR" is never looked up as a product.
        /// </summary>
        private async void M_scanner_OnReadBarcodeAsync(string barcode)
        {
            // While paused, every scan is ignored, commands included.
            if (m_isPause)
            {
                return;
            }

            _logger.LogInformation("Read barcode {Barcode}", barcode);
            string data = barcode;

            // Close commands are honoured only when boxes or containers are enabled in the project
            // settings. Otherwise the scan is only logged and no error box is shown.
            if (data == CLOSE_BOX_CMD)
            {
                if (!m_project.ProjectSettings.BoxEnabled)
                {
                    _logger.LogWarning("Scannered CLOSE_BOX_CMD, but BoxEnabled project setting is disabled");
                    return;
                }
                _logger.LogInformation("Scannered CLOSE_BOX_CMD");
                CloseBoxCommand(true);
                return;
            }

            if (data == CLOSE_CONTAINER_CMD)
            {
                if (!m_project.ProjectSettings.ContainerEnabled)
                {
                    _logger.LogWarning("Scannered CLOSE_PALLET_CMD, but ContainerEnabled project setting is disabled");
                    return;
                }
                _logger.LogInformation("Scannered CLOSE_PALLET_CMD");
                ClosePalletCommand(true);
                return;
            }

            if (data == REPEAT_LAST_LABEL_CMD)
            {
                _logger.LogInformation("Scannered REPEAT_LAST_LABEL_CMD");
                await RepeatCommandAsync();
                return;
            }

            if (data == CANCEL_LAST_LABEL_CMD)
            {
                _logger.LogInformation("Scannered CANCEL_LAST_LABEL_CMD");
                // Passing false means the confirmation dialog is shown.
                CancelCommand(false);
                return;
            }

            // Strings with this prefix are matched only against the templates already in the
            // template combo. A miss shows a warning instead of falling through to the other
            // lookups.
            if (data.StartsWith("BR"))
            {
                Common.Label.Template template = cbTemplates.Properties.Items
                    .OfType<Common.Label.Template>()
                    .FirstOrDefault(x => x.Identifier.Equals(data));
                if (template != null)
                {
                    // The selection is marshalled to the UI thread when needed, because this
                    // handler may be raised off the UI thread.
                    Action selectTemplate = () => { cbTemplates.SelectedItem = template; };
                    if (cbProducts.InvokeRequired)
                    {
                        cbProducts.Invoke(selectTemplate);
                    }
                    else
                    {
                        selectTemplate();
                    }
                }
                else
                {
                    MessageBox.Show("Шаблон не привязан к выбранному типу номенклатру", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return;
            }

            // Operator codes are checked only when operators are enabled. A miss falls through to
            // the product lookup.
            if (m_project.ProjectSettings.OperatorEnabled)
            {
                DataRow operatorRow = m_project.DataSet.Tables["Operators"].AsEnumerable()
                    .FirstOrDefault(x => x["Identifier"].Equals(data));
                if (operatorRow != null)
                {
                    _logger.LogInformation("Scannered Operator Identifier");
                    m_project.SelectedOperator = operatorRow;
                    // The combo item is found by the row's integer Id. If no item matches, the
                    // combo keeps its old selection but the project still holds the new operator.
                    CommonItemComboBoxItem operatorItem = cbOperators.Properties.Items
                        .OfType<CommonItemComboBoxItem>()
                        .FirstOrDefault(p => p.Id == (int)m_project.SelectedOperator["Id"]);
                    if (operatorItem != null)
                    {
                        cbOperators.SelectedItem = operatorItem;
                    }
                    UpdateOperatorVariables();
                    m_stateSaver?.SaveState();
                    return;
                }
            }

            DataRow productRow = m_project.DataSet.Tables["Products"].AsEnumerable()
                .FirstOrDefault(x => x["Identifier"].Equals(data));
            if (productRow != null)
            {
                _logger.LogInformation("Scannered Product Identifier");
                // The as-cast yields null when the column holds DBNull or a non-int value, so no
                // type item matches and the product type combo is left unchanged.
                int? productTypeId = productRow["IdProductType"] as int?;
                CommonItemComboBoxItem productTypeItem = m_productTypes.FirstOrDefault(x => x.Id == productTypeId);
                if (productTypeItem != null)
                {
                    Action selectProductType = () => { cbProductType.SelectedItem = productTypeItem; };
                    if (cbProducts.InvokeRequired)
                    {
                        cbProducts.Invoke(selectProductType);
                    }
                    else
                    {
                        selectProductType();
                    }
                }
                // The product is stored before the updates below, because
                // UpdateNomenclatureVariables and any portion registration read SelectedProduct.
                m_project.SelectedProduct = productRow;
                UpdateTaraLabel();
                UpdateProductButton();
                UpdateNomenclatureVariables();
                // In print-on-scan mode, scanning a product registers a portion at once with the
                // scale's current weight, or with 0 when no weight is available.
                if (m_printOnScanner)
                {
                    RegisterPortionCommand(_weightProcessor?.Weight?.Weight ?? 0.0m);
                }
                return;
            }

            DataRow containerRow = m_project.DataSet.Tables["Containers"].AsEnumerable()
                .FirstOrDefault(x => x["Identifier"].Equals(data));
            if (containerRow != null)
            {
                _logger.LogInformation("Scannered Tara Identifier");
                // A scanned container becomes the portion tara and takes precedence over the
                // product's default container in GetSelectedTara.
                m_project.SelectedPortionTara = containerRow;
                UpdateTaraLabel();
                return;
            }

            if (m_project.IsWeightAndProductCodeFromBarcode)
            {
                // Positions are 1-based, so the barcode must reach the end of both fields.
                // Example: product code at 1, length 6, and weight at 8, length 5, give max(0+6,
                // 7+5) = 12 characters.
                int requiredLength = Math.Max(
                    m_project.ProductCodePosition - 1 + m_project.ProductCodeLength,
                    m_project.WeightPosition - 1 + m_project.WeightLength);
                if (data.Length < requiredLength)
                {
                    _logger.LogWarning("IsWeightAndProductCodeFromBarcode.\r\n" +
                        $"Barcode len ({data.Length}) is less than required ({requiredLength})\r\n" +
                        $"ProductCodePosition = {m_project.ProductCodePosition}," +
                        $"ProductCodeLength = {m_project.ProductCodeLength};" +
                        $"WeightPosition = {m_project.WeightPosition}," +
                        $"WeightLength = {m_project.WeightLength};");
                }
                else
                {
                    string weightStr = data.Substring(m_project.WeightPosition - 1, m_project.WeightLength);
                    NumberFormatInfo numberFormat = new NumberFormatInfo { NumberDecimalSeparator = "." };
                    // Only digits and a '.' separator are accepted: no sign, no spaces and no
                    // group separator. A parse failure only logs and ends in the generic error box
                    // below.
                    if (!decimal.TryParse(weightStr, NumberStyles.AllowDecimalPoint, numberFormat, out decimal weight))
                    {
                        _logger.LogWarning("IsWeightAndProductCodeFromBarcode.\r\n" +
                            $"Couldn't parse string {weightStr} as decimal\r\n" +
                            $"ProductCodePosition = {m_project.ProductCodePosition}," +
                            $"ProductCodeLength = {m_project.ProductCodeLength};" +
                            $"WeightPosition = {m_project.WeightPosition}," +
                            $"WeightLength = {m_project.WeightLength};");
                    }
                    else
                    {
                        // The integer field is scaled by the configured decimal places. Example:
                        // "01250" with 3 decimal places gives 1250 / 1000 = 1.25.
                        weight /= (int)Math.Pow(10d, m_project.NumberOfDecimalPlaces);
                        string productCodeStr = data.Substring(m_project.ProductCodePosition - 1, m_project.ProductCodeLength);
                        DataRow weighedProductRow = m_project.DataSet.Tables["Products"].AsEnumerable()
                            .FirstOrDefault(x => x["Identifier"].Equals(productCodeStr));
                        // An unknown product code falls through to the error message, so the
                        // weight is discarded.
                        if (weighedProductRow != null)
                        {
                            _logger.LogInformation("Scannered Product Identifier and Weight");
                            m_project.SelectedProduct = weighedProductRow;
                            UpdateTaraLabel();
                            UpdateProductButton();
                            RegisterPortionCommand(weight);
                            return;
                        }
                    }
                }
            }

            // Reached by anything that matched no command, template, operator, product or
            // container, and by combined barcodes that failed a check.
            MessageBox.Show("Неверный штрих-код или команда!", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Prompts only for the selected product's variables that have Request scope. Products are
        /// linked to variable names through the optional NomenclatureVariableReferences table. If
        /// that table is absent, nothing happens.
        /// </summary>
        private void UpdateNomenclatureVariables()
        {
            if (!m_project.DataSet.Tables.Contains("NomenclatureVariableReferences"))
            {
                return;
            }

            int productId = (int)m_project.SelectedProduct["Id"];
            // The integer id is interpolated straight into a DataTable filter expression. Variable
            // names are then matched against the project's nomenclature variables by exact name.
            List<string> variableNames = m_project.DataSet.Tables["NomenclatureVariableReferences"]
                .Select($"ProductId = {productId}")
                .Select(x => (string)x["VariableName"])
                .ToList();
            if (variableNames.Count > 0)
            {
                List<Common.Variable> productVariables = new List<Common.Variable>();
                foreach (Common.Variable variable in m_project.NomenclatureVariables)
                {
                    if (variableNames.Contains(variable.Name))
                    {
                        productVariables.Add(variable);
                    }
                }

                List<Common.Variable> requestedVariables = productVariables
                    .Where(x => x.Scope == Common.VariableScope.Request)
                    .ToList();
                if (requestedVariables.Any())
                {
                    using (VariablesEditForm form = new VariablesEditForm(requestedVariables))
                    {
                        form.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the most recent registrator item, whether a portion, a box close or a pallet
        /// close. Box and pallet state, aggregation data, the journal and the saved state are kept
        /// in step with it.
        /// </summary>
        private void CancelCommand(bool skipDialog)
        {
            // Last returns null when nothing has been registered, and then there is nothing to
            // undo.
            Common.Registrator.RegistrationItem lastItem = m_registrator.Last();
            if (lastItem is null)
            {
                _logger.LogWarning("the command was aborted due to empty registartor");
                XtraMessageBox.Show("Нет доступных\r\nдействий для отмены!", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // The numbers shown to the operator are the item's stored counts plus one. For
            // example, an item with PortionCount 4 is offered as portion 5.
            if (!skipDialog)
            {
                string question;
                if (lastItem.Portion)
                {
                    if (m_project.ProjectSettings.BoxEnabled)
                    {
                        question = $"Отменить порцию №{lastItem.PortionCount + 1:N0}\r\nв ящике №{lastItem.BoxCount + 1:N0}?";
                    }
                    else
                    {
                        question = $"Отменить порцию №{lastItem.PortionCount + 1:N0}?";
                    }
                }
                else if (lastItem.Box)
                {
                    if (m_project.ProjectSettings.ContainerEnabled)
                    {
                        question = $"Отменить закрытие\r\nящика №{lastItem.BoxCount + 1:N0} в палете №{lastItem.PalletCount + 1:N0}?";
                    }
                    else
                    {
                        question = $"Отменить закрытие ящика №{lastItem.BoxCount + 1:N0}?";
                    }
                }
                else
                {
                    question = $"Отменить закрытие палеты №{lastItem.PalletCount + 1:N0}?";
                }

                if (XtraMessageBox.Show(question, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                {
                    _logger.LogWarning("the command was aborted due to user selection");
                    return;
                }
            }

            // The cancel is journalled before the registrator drops the item. An item with none of
            // the three flags set only gets these two steps.
            m_journal.AddRecord(Common.JournalRecordStatus.Cancel);
            m_registrator.Cancel(lastItem);
            if (lastItem.Portion)
            {
                // Each work-status undo is paired with the matching aggregation undo when marking
                // is active, so the two stay in agreement about the current box and pallet.
                m_workStatus.CurrentPallet.CurrentBox.RemovePortion();
                if (m_honestSign != null)
                {
                    m_honestSign.AggregationDataCollector.CancelPortion();
                }
            }
            else if (lastItem.Box)
            {
                m_workStatus.CurrentPallet.CancelCloseBox();
                if (m_honestSign != null)
                {
                    m_honestSign.AggregationDataCollector.CancelCloseBox();
                }
            }
            else if (lastItem.Pallet)
            {
                m_workStatus.CancelClosePalett();
                if (m_honestSign != null)
                {
                    m_honestSign.AggregationDataCollector.CancelClosePallet();
                }
            }

            // The state is persisted after the undo, so a restart does not restore the cancelled
            // item.
            m_stateSaver?.SaveState();
            UpdateLabels();
        }

        /// <summary>
        /// Reprints the last label one or more times and journals a single Repeat record. Any
        /// failure is reported to the operator instead of being thrown out of the scan handler.
        /// </summary>
        private async Task RepeatCommandAsync()
        {
            try
            {
                int numberOfCopies = 1;
                if (Settings.Instance.AskNumberOfCopies)
                {
                    XtraInputBoxArgs args = new XtraInputBoxArgs
                    {
                        Prompt = "Число копий этикетки: "
                    };
                    SpinEdit spinEdit = new SpinEdit();
                    args.Editor = spinEdit;
                    args.DefaultResponse = 1;
                    object result = XtraInputBox.Show(args);
                    // A cancelled input box returns null, which is treated as 1. Values below 1
                    // are raised to 1 and fractions are truncated by the int cast, so 2.7 prints 2
                    // copies.
                    decimal copies = result == null ? 1m : (decimal)result;
                    if (copies < 1m)
                    {
                        copies = 1m;
                    }
                    numberOfCopies = (int)copies;
                }

                _logger.LogInformation($"Printing {numberOfCopies} copies of the last label");
                // Copies are printed one after another. If one fails, the copies already printed
                // stay printed and no Repeat record is written.
                for (int i = 0; i < numberOfCopies; i++)
                {
                    await m_printer.RepeatLast();
                }
                m_journal.AddRecord(Common.JournalRecordStatus.Repeat);
            }
            catch (PrintException ex)
            {
                // PrintException carries a print state, shown to the operator as a PS_ code built
                // from its integer value.
                _logger.LogError(ex, $"Failed to print. PS_{(int)ex.PrintState}");
                XtraMessageBox.Show($"Ошибка печати!\r\nКод ошибки PS_{(int)ex.PrintState}", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to print");
                XtraMessageBox.Show($"Ошибка печати!\r\n{ex.GetType()}", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Only Request-scope variables are prompted, in a modal dialog that blocks until the
        /// operator closes it.
        /// </summary>
        private void UpdateOperatorVariables()
        {
            List<Common.Variable> variables = m_project.OperatorVariables
                .Where(x => x.Scope == Common.VariableScope.Request)
                .ToList();
            if (variables.Any())
            {
                using (VariablesEditForm form = new VariablesEditForm(variables))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Same prompt as for operator variables, applied to portion variables.
        /// RegisterPortionCommand calls it after each successful print.
        /// </summary>
        private void UpdatePortionVariables()
        {
            List<Common.Variable> variables = m_project.PortionVariables
                .Where(x => x.Scope == Common.VariableScope.Request)
                .ToList();
            if (variables.Any())
            {
                using (VariablesEditForm form = new VariablesEditForm(variables))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Prompts for the box variables with Request scope, in the same way as the other variable
        /// groups.
        /// </summary>
        private void UpdateBoxVariables()
        {
            List<Common.Variable> variables = m_project.BoxVariables
                .Where(x => x.Scope == Common.VariableScope.Request)
                .ToList();
            if (variables.Any())
            {
                using (VariablesEditForm form = new VariablesEditForm(variables))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Prompts for the container variables with Request scope, in the same way as the other
        /// variable groups.
        /// </summary>
        private void UpdateContainterVariables()
        {
            List<Common.Variable> variables = m_project.ContainterVariables
                .Where(x => x.Scope == Common.VariableScope.Request)
                .ToList();
            if (variables.Any())
            {
                using (VariablesEditForm form = new VariablesEditForm(variables))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Handler for weights that the scale processor decides to register.
        /// </summary>
        private void WeightProcessor_OnPrint(object sender, WeightProcessorPrintEventArgs e)
        {
            if (m_isPause)
            {
                return;
            }

            // A weighing that arrives while an earlier portion label is still printing is dropped,
            // not queued, so one physical portion cannot be registered twice.
            if (!m_isPrintingDueWeightProcessor)
            {
                _logger.LogInformation($"Weight processor has resistered weight {e.Weight?.Weight}");
            }
            else
            {
                _logger.LogWarning($"Weight processor has resistered weight {e.Weight?.Weight}, " +
                    "but the weight has been skipped because previous printing is not finished");
                return;
            }

            // A missing weight is passed on as 0.
            RegisterPortionCommand(e.Weight?.Weight ?? 0.0m);
        }

        /// <summary>
        /// Registers one portion of the given gross weight and prints its label. The portion is
        /// rolled back if printing fails, and the box may then be closed automatically by weight or
        /// portion count. SelectedProduct must be set, because its Name and limit fields are read.
        /// </summary>
        private async void RegisterPortionCommand(decimal portionGrossWeight)
        {
            if (!CheckForPoritionWeightInRange(portionGrossWeight))
            {
                _logger.LogWarning("the command was aborted because the weight doesn't fit in the range");
                return;
            }

            m_resolver.SetWeight(portionGrossWeight);
            // The tara is resolved afresh for each portion, so a container scanned between
            // portions affects only later ones.
            m_project.SelectedTara = GetSelectedTara();
            string productName = (string)m_project.SelectedProduct["Name"];
            decimal taraWeight = m_project.SelectedTara == null ? 0m : (decimal)m_project.SelectedTara["Weight"];

            // In comparator mode, a portion whose net weight falls outside target ± tolerance is
            // silently not registered.
            if (Settings.Instance.ComparatorMode)
            {
                Common.Variable targetWeightVariable = GetNomenclatureVariable("SPTargetWeightField");
                decimal targetWeight;
                if (targetWeightVariable != null)
                {
                    // A nomenclature variable mapped to the target field takes precedence over the
                    // product table column.
                    targetWeight = Convert.ToDecimal(targetWeightVariable.Value);
                }
                else
                {
                    if (!m_project.DataSet.Tables["Products"].Columns.Contains("SPTargetWeightField"))
                    {
                        string message = "Включен компараторный режим, но значение \"Целевой вес\" не задано";
                        _logger.LogError(message);
                        XtraMessageBox.Show(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        return;
                    }
                    targetWeight = Convert.ToDecimal(m_project.SelectedProduct["SPTargetWeightField"]);
                }

                // A zero target is treated as missing and blocks registration with an error.
                if (targetWeight == 0m)
                {
                    string message = "Включен компараторный режим, но значение \"Целевой вес\" равно 0\"";
                    _logger.LogError(message);
                    XtraMessageBox.Show(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }

                // Without a tolerance variable or column the tolerance stays 0, so the net weight
                // must equal the target exactly.
                decimal tolerance = 0m;
                Common.Variable toleranceVariable = GetNomenclatureVariable("SPToleranceField");
                if (toleranceVariable == null)
                {
                    if (m_project.DataSet.Tables["Products"].Columns.Contains("SPToleranceField"))
                    {
                        tolerance = Convert.ToDecimal(m_project.SelectedProduct["SPToleranceField"]);
                    }
                }
                else
                {
                    tolerance = Convert.ToDecimal(toleranceVariable.Value);
                }

                decimal netWeight = portionGrossWeight - taraWeight;
                // Example: target 500, tolerance 5, gross 520 and tara 20 give net 500, which is
                // accepted. A gross of 526 gives net 506 and returns here without a log entry or
                // message.
                if (netWeight < targetWeight - tolerance || netWeight > targetWeight + tolerance)
                {
                    return;
                }
            }

            // The portion is recorded before printing so the label can use the updated counts. The
            // steps after the print undo it when the print does not succeed.
            Common.Registrator.RegistrationItem registrationItem = m_registrator.RegisterPortion(portionGrossWeight);
            Portion portion = new Portion(productName, portionGrossWeight, portionGrossWeight - taraWeight);
            m_workStatus.CurrentPallet.CurrentBox.AddPortion(portion);
            // This flag makes WeightProcessor_OnPrint drop weighings while the await is in
            // progress.
            m_isPrintingDueWeightProcessor = true;
            bool printed = await PrintLabelOnPortionSafeAsync();
            m_isPrintingDueWeightProcessor = false;
            if (!printed)
            {
                // Null-conditional access is used because the page may have been torn down while
                // the print was awaited.
                m_registrator?.Cancel(registrationItem);
                m_workStatus?.CurrentPallet.CurrentBox.RemovePortion();
                _logger.LogWarning("the command was aborted due to printing error");
                return;
            }

            _logger.LogInformation($"registered item {registrationItem}");
            // Journal, saved state and the variable prompt happen only after a successful print.
            m_journal.AddRecord(Common.JournalRecordStatus.Print);
            m_stateSaver?.SaveState();
            // A page deinitialized during the print has no counts left to show or close a box by.
            if (m_registrator == null)
                return;
            UpdatePortionVariables();
            UpdateLabels();

            // Auto-close by weight applies only when boxes are enabled and the product table has
            // the limit column. A variable mapped to that field overrides the column value.
            if (m_project.ProjectSettings.BoxEnabled && m_project.DataSet.Tables["Products"].Columns.Contains("SPPortionWeightField"))
            {
                decimal maxBoxWeight;
                Common.Variable maxBoxWeightVariable = GetNomenclatureVariable("SPPortionWeightField");
                if (maxBoxWeightVariable != null)
                {
                    maxBoxWeight = Convert.ToDecimal(maxBoxWeightVariable.Value);
                }
                else
                {
                    maxBoxWeight = Convert.ToDecimal(m_project.SelectedProduct["SPPortionWeightField"]);
                }

                // The box closes once its accumulated weight reaches the limit. Example: limit 10
                // and a box at 9.6 that receives a 0.5 portion give 10.1, which closes the box.
                if (maxBoxWeight > 0m && m_registrator.BoxWeight >= maxBoxWeight)
                {
                    _logger.LogInformation($"calling {nameof(CloseBoxCommand)} because BoxWeight ({m_registrator.BoxWeight}) has reached MaxBoxWeight ({maxBoxWeight})");
                    CloseBoxCommand(false);
                }

                // A positive weight limit makes the weight rule the only one used, so the
                // portion-count rule below is skipped even when the box stayed open. A limit of 0
                // or less falls through to the count rule.
                if (maxBoxWeight > 0m)
                {
                    return;
                }
            }

            if (m_project.ProjectSettings.BoxEnabled && m_project.DataSet.Tables["Products"].Columns.Contains("SPPortionCountField"))
            {
                int maxPortionsCount;
                Common.Variable maxPortionsCountVariable = GetNomenclatureVariable("SPPortionCountField");
                if (maxPortionsCountVariable != null)
                {
                    maxPortionsCount = Convert.ToInt32(maxPortionsCountVariable.Value);
                }
                else
                {
                    maxPortionsCount = Convert.ToInt32(m_project.SelectedProduct["SPPortionCountField"]);
                }

                // The box closes when the portion count exactly equals the limit. Example: with a
                // limit of 12 it closes on the twelfth portion.
                if (maxPortionsCount > 0 && m_registrator.PortionCount == maxPortionsCount)
                {
                    _logger.LogInformation($"calling {nameof(CloseBoxCommand)} because PortionsCount ({m_registrator.PortionCount}) has reached MaxPortionsCount ({maxPortionsCount})");
                    CloseBoxCommand(false);
                }
            }
        }

        /// <summary>
        /// Finds the nomenclature variable that the selected product maps to the given field name
        /// through NomenclatureVariableReferences. Returns null when the table, the mapping or a
        /// variable with that name is absent. When several mappings match, the first one is used.
        /// </summary>
        public Common.Variable GetNomenclatureVariable(string fieldName)
        {
            if (!m_project.DataSet.Tables.Contains("NomenclatureVariableReferences"))
            {
                return null;
            }

            int productId = (int)m_project.SelectedProduct["Id"];
            // Single quotes are doubled for the DataTable filter string literal. For example, a'b
            // becomes a''b, so the quote cannot end the literal early.
            string escapedFieldName = fieldName?.Replace("'", "''");
            DataRow[] references = m_project.DataSet.Tables["NomenclatureVariableReferences"]
                .Select($"ProductId = {productId} AND FieldName = '{escapedFieldName}'");
            if (references.Length != 0)
            {
                string variableName = (string)references[0]["VariableName"];
                return m_project.NomenclatureVariables.FirstOrDefault(x => x.Name == variableName);
            }
            return null;
        }

        /// <summary>
        /// Returns the explicitly scanned portion tara if there is one. Otherwise it returns the
        /// container row whose Id equals the product's IdContainerPortion, or null if no row
        /// matches.
        /// </summary>
        private DataRow GetSelectedTara()
        {
            return m_project.SelectedPortionTara
                ?? m_project.DataSet.Tables["Containers"].AsEnumerable()
                    .FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerPortion"]);
        }
    }
}
