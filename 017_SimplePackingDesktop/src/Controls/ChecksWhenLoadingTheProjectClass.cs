/*
 * Decides whether loading a project may go ahead, running its steps in a fixed order. If any of
 * the three save-counters settings is on, the state edit dialog is shown modally first. Next, the
 * marking log file and then workstatus.xml are each deleted only after the user answers Yes. A No
 * returns false at once. So a No on the second prompt leaves the first file already deleted. A
 * true result means neither file remains.
 */
using System.IO;
using Common.Utils;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace SimplePackingDesktop.Controls
{
    public class ChecksWhenLoadingTheProjectClass
    {
        public static bool Check(ILoggerFactory loggerFactory)
        {
            if (Settings.Instance.IsSingleModeSaveCounters || Settings.Instance.IsGroupModeSaveCounters || Settings.Instance.IsProductModeSaveCounters)
            {
                using (var frm = new XtraStateEditForm(loggerFactory.CreateLogger<XtraStateEditForm>()))
                {
                    frm.ShowDialog();
                }
            }

            if (File.Exists(Settings.Instance.MagazinFileName) == true)
            {
                if (MessageBox.Show("Предыдущий журнал маркировки будет потерян! Продолжить?", "Настройки",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
                File.Delete(Settings.Instance.MagazinFileName);
            }

            string fileName = Path.Combine(Utils.SPDDir, "workstatus.xml");
            if (File.Exists(fileName) == true)
            {
                if (MessageBox.Show("Предыдущий статус работы будет потерян! Продолжить?", "Настройки",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
                File.Delete(fileName);
            }
            return true;
        }
    }
}
