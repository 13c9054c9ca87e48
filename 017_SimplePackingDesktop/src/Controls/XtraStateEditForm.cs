/*
 * Builds a fixed-size dialog with one check box per marking mode, each tied to the saved-state
 * file that StateSaver.GetFileName gives for that mode. A box starts checked and enabled only when
 * its file exists, so a mode with nothing saved cannot be chosen. OK deletes the files of the
 * checked boxes, logs each one and sets DialogResult.OK, which closes the form when it is shown as
 * a dialog. The second button closes with Cancel and touches no file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common;
using DevExpress.XtraEditors;
using Microsoft.Extensions.Logging;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Shown before a new project is loaded while counters are saved: the saved state (counters and
    /// selection) of each marking page can be reset so the new project starts from zero.
    /// </summary>
    public class XtraStateEditForm : XtraForm
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Maps each mode's check box to the full path of its saved-state file; it is filled once
        /// in the constructor and read back by Ok_Click.
        /// </summary>
        private readonly Dictionary<CheckBox, string> m_files = new Dictionary<CheckBox, string>();

        public XtraStateEditForm(ILogger<XtraStateEditForm> logger)
        {
            _logger = logger;

            Text = "Сохраненные счетчики";
            ClientSize = new Size(460, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            Controls.Add(new Label { Text = "Сбросить сохраненные счетчики режимов:", Location = new Point(10, 10), Size = new Size(440, 24) });
            // Top of the next check box, advanced by 35 pixels per mode (45, 80, 115), which
            // leaves room above the buttons at 180.
            int y = 45;
            foreach (var pair in new[] { (StateSaverMode.NODSE, "Единичная маркировка"), (StateSaverMode.Group, "Групповая маркировка"), (StateSaverMode.Products, "Маркировка номенклатуры") })
            {
                var fileName = StateSaver.GetFileName(pair.Item1);
                var checkBox = new CheckBox { Text = pair.Item2, Checked = File.Exists(fileName), Enabled = File.Exists(fileName), Location = new Point(20, y), Size = new Size(420, 24) };
                m_files[checkBox] = fileName;
                Controls.Add(checkBox);
                y += 35;
            }

            var ok = new SimpleButton { Text = "OK", Location = new Point(180, 180), Size = new Size(130, 40) };
            ok.Click += Ok_Click;
            var cancel = new SimpleButton { Text = "Оставить", DialogResult = DialogResult.Cancel, Location = new Point(320, 180), Size = new Size(130, 40) };
            Controls.Add(ok);
            Controls.Add(cancel);
            // With CancelButton set, Escape presses the second button, and its DialogResult closes
            // the form without deleting anything.
            CancelButton = cancel;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            foreach (var pair in m_files)
            {
                // The file is checked again because it may have gone since the form opened, so
                // only files that were actually there are deleted and logged.
                if (pair.Key.Checked && File.Exists(pair.Value))
                {
                    File.Delete(pair.Value);
                    _logger.LogInformation("Saved state {FileName} has been reset", pair.Value);
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
