/*
 * A dialog bound to the global WorkStatusSettings instance. The constructor copies each setting
 * into a control, and OK writes every control back, saves, and closes with OK; Cancel closes
 * without touching the settings. The remove-pallet button acts at once on the WorkStatus that was
 * passed in, after a yes/no question and regardless of how the dialog is later closed. Rows are
 * laid out from the top by a running y that AddFile advances by reference.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Extensions.Logging;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Edits WorkStatusSettings; "Удалить последнюю палету" takes the last pallet out of the work status.
    /// </summary>
    public class WorkStatusSettingsForm : XtraForm
    {
        private readonly WorkStatus m_workStatus;
        private readonly ILogger _logger;
        private readonly TextBox m_boxTemplate;
        private readonly TextBox m_palletTemplate;
        private readonly ComboBox m_printer;
        private readonly CheckBox m_autoBox;
        private readonly CheckBox m_autoPallet;
        private readonly NumericUpDown m_copiesBox;
        private readonly NumericUpDown m_copiesPallet;

        public WorkStatusSettingsForm(WorkStatus workStatus, ILogger<WorkStatusSettingsForm> logger)
        {
            m_workStatus = workStatus;
            _logger = logger;
            // Read here only for the initial values; Ok_Click fetches Instance again to write them
            // back.
            var settings = WorkStatusSettings.Instance;

            Text = "Настройки упаковочного листа";
            ClientSize = new Size(720, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            // y grows by 40 per row: 15 and 55 for the two template rows, then 95 for the printer
            // row.
            int y = 15;
            m_boxTemplate = AddFile("Шаблон листа на ящик", settings.BoxPackingListTemplate, ref y);
            m_palletTemplate = AddFile("Шаблон листа на палету", settings.PalletPackingListTemplate, ref y);

            Controls.Add(new Label { Text = "Принтер", Location = new Point(10, y + 4), Size = new Size(220, 24) });
            // Because the drop-down is editable, Text can hold a saved name that is not among the
            // installed printers, and OK saves whatever text is there.
            m_printer = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Location = new Point(240, y), Size = new Size(460, 24) };
            foreach (string printer in PrinterSettings.InstalledPrinters)
                m_printer.Items.Add(printer);
            m_printer.Text = settings.PrinterName;
            Controls.Add(m_printer);
            y += 40;

            m_autoBox = new CheckBox { Text = "Печатать лист при закрытии ящика, копий:", Checked = settings.IsAutomaticallyPrintsAPackingSlipOnTheBox, Location = new Point(10, y), Size = new Size(400, 24) };
            // Math.Max lifts a saved count of 0 or less to 1, because assigning a Value below
            // Minimum throws ArgumentOutOfRangeException.
            m_copiesBox = new NumericUpDown { Minimum = 1, Maximum = 100, Value = Math.Max(1, settings.CountCopiesOnTheBox), Location = new Point(420, y), Size = new Size(80, 24) };
            y += 35;
            m_autoPallet = new CheckBox { Text = "Печатать лист при закрытии палеты, копий:", Checked = settings.IsAutomaticallyPrintsAPackingSlipOnThePallet, Location = new Point(10, y), Size = new Size(400, 24) };
            m_copiesPallet = new NumericUpDown { Minimum = 1, Maximum = 100, Value = Math.Max(1, settings.CountCopiesOnThePallet), Location = new Point(420, y), Size = new Size(80, 24) };
            Controls.AddRange(new Control[] { m_autoBox, m_copiesBox, m_autoPallet, m_copiesPallet });

            // The bottom buttons use a fixed y of 270 rather than the running y.
            var removePallet = new SimpleButton { Text = "Удалить последнюю палету", Location = new Point(10, 270), Size = new Size(260, 40) };
            removePallet.Click += RemovePallet_Click;
            var ok = new SimpleButton { Text = "OK", Location = new Point(440, 270), Size = new Size(130, 40) };
            ok.Click += Ok_Click;
            var cancel = new SimpleButton { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(580, 270), Size = new Size(130, 40) };
            Controls.AddRange(new Control[] { removePallet, ok, cancel });
            // Escape presses Cancel; no AcceptButton is set, so Enter does not press OK.
            CancelButton = cancel;
        }

        /// <summary>
        /// Adds a caption, a text box and a browse button on one row at the current y, then moves y
        /// down by 40. The browse handler captures this row's own text box.
        /// </summary>
        private TextBox AddFile(string caption, string value, ref int y)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, y + 4), Size = new Size(220, 24) });
            var textBox = new TextBox { Text = value, Location = new Point(240, y), Size = new Size(410, 24) };
            var browse = new Button { Text = "...", Location = new Point(660, y - 1), Size = new Size(40, 26) };
            browse.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "Шаблон отчета (*.repx)|*.repx|Все файлы|*.*" })
                {
                    // The chosen file is only put into the text box, not opened or checked; a
                    // cancelled dialog leaves the text unchanged.
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        textBox.Text = dialog.FileName;
                }
            };
            Controls.Add(textBox);
            Controls.Add(browse);
            y += 40;
            return textBox;
        }

        private void RemovePallet_Click(object sender, EventArgs e)
        {
            // Nothing happens without a work status or when it has no pallets, so RemovePallet is
            // only called on a non-empty list.
            if (m_workStatus == null || m_workStatus.Pallets.Count == 0)
                return;
            if (XtraMessageBox.Show(this, "Удалить последнюю палету из статуса работы?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The change takes effect immediately; pressing Cancel afterwards does not undo it.
            m_workStatus.RemovePallet();
            _logger.LogInformation("The last pallet has been removed from the work status");
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            var settings = WorkStatusSettings.Instance;
            settings.BoxPackingListTemplate = m_boxTemplate.Text;
            settings.PalletPackingListTemplate = m_palletTemplate.Text;
            settings.PrinterName = m_printer.Text;
            settings.IsAutomaticallyPrintsAPackingSlipOnTheBox = m_autoBox.Checked;
            settings.IsAutomaticallyPrintsAPackingSlipOnThePallet = m_autoPallet.Checked;
            settings.CountCopiesOnTheBox = (int)m_copiesBox.Value;
            settings.CountCopiesOnThePallet = (int)m_copiesPallet.Value;
            // Every field is written back, changed or not, before Save persists the instance;
            // setting DialogResult then closes the modal form.
            settings.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
