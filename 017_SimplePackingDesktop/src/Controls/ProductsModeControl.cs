/*
 * Panel that prints product labels one at a time. AttachProject must come before Initialize, which
 * builds the journal, its CSV writer, the optional state saver, the resolver, the registrator and
 * the printer, then lists the products sorted by name. Picking a product makes it the project's
 * SelectedProduct, sets SelectedTara and fills the template list with templates linked to the
 * product's type. The print button stays disabled while PrintAsync runs. Deinitialize disposes the
 * printer and clears the helpers that printing depends on.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common;
using DevExpress.XtraEditors;
using HonestSign.Controls;
using Microsoft.Extensions.Logging;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Page 2: labels for a product chosen from the project's products, printed through Printer. Each
    /// label is journalled in ProductsPrintModeLogFileName; the counters are saved when
    /// IsProductModeSaveCounters is set.
    /// </summary>
    public class ProductsModeControl : XtraUserControl, IProjectBaseControl
    {
        private readonly ILogger _logger;
        private readonly ListBox m_products;
        private readonly ComboBox m_templates;
        private readonly NumericUpDown m_count;
        private readonly SimpleButton m_print;
        private readonly Label m_status;
        /// <summary>
        /// Null until AttachProject; Initialize and the selection handler dereference it.
        /// </summary>
        private Project m_project;
        private Journal m_journal;
        private JournalWriter m_journalWriter;
        private StateSaver m_stateSaver;
        private Resolver m_resolver;
        private Registrator m_registrator;
        private Printer m_printer;

        public ProductsModeControl(ILogger<ProductsModeControl> logger)
        {
            _logger = logger;
            Font = new Font("Tahoma", 12F);

            m_products = new ListBox { Location = new Point(15, 15), Size = new Size(450, 450), Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom };
            m_products.SelectedIndexChanged += Products_SelectedIndexChanged;
            Controls.Add(m_products);

            Controls.Add(new Label { Text = "Шаблон", Location = new Point(490, 18), Size = new Size(160, 24) });
            m_templates = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(660, 15), Size = new Size(300, 26) };
            Controls.Add(m_templates);

            Controls.Add(new Label { Text = "Число этикеток", Location = new Point(490, 63), Size = new Size(160, 24) });
            m_count = new NumericUpDown { Minimum = 1, Maximum = 100000, Value = 1, Location = new Point(660, 60), Size = new Size(120, 26) };
            Controls.Add(m_count);

            m_print = new SimpleButton { Text = "ПЕЧАТЬ", Font = new Font("Tahoma", 14F, FontStyle.Bold), Location = new Point(660, 105), Size = new Size(200, 60) };
            m_print.Click += Print_Click;
            Controls.Add(m_print);

            m_status = new Label { Location = new Point(490, 185), Size = new Size(470, 60) };
            Controls.Add(m_status);
        }

        public void AttachProject(Project project) => m_project = project;

        public void Initialize()
        {
            // The journal is created before the writer because the writer subscribes to its
            // RecordAdded event.
            m_journal = new Journal(m_project);
            m_journalWriter = new JournalWriter(Settings.Instance.ProductsPrintModeLogFileName, m_journal);
            m_stateSaver = Settings.Instance.IsProductModeSaveCounters ? new StateSaver(m_project, StateSaverMode.Products) : null;
            // Counters are loaded before the registrator exists and before the first status is
            // shown.
            m_stateSaver?.LoadState();

            m_resolver = new Resolver(m_project);
            // One resolver serves formula functions as field, variable, weight and CRPT resolver.
            Common.Formula.Functions.SetFieldResolver(m_resolver);
            Common.Formula.Functions.SetVariableResolver(m_resolver);
            Common.Formula.Functions.SetWeightResolver(m_resolver);
            Common.Formula.Functions.SetCRPTResolver(m_resolver);
            m_registrator = new Registrator(m_project);
            m_printer = new Printer(m_project);

            m_products.Items.Clear();
            // Every Products row needs a non-null int Id and string Name; these casts throw
            // otherwise.
            m_products.Items.AddRange(m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>()
                .Select(x => new CommonItemComboBoxItem { Id = (int)x["Id"], Name = (string)x["Name"], DataRow = x })
                .OrderBy(x => x.Name)
                .ToArray());
            // Setting the index raises SelectedIndexChanged, which fills the templates for the
            // first product. With no products nothing is selected, and PrintAsync reports a
            // missing label.
            if (m_products.Items.Count > 0)
                m_products.SelectedIndex = 0;
            // Must follow the registrator's creation, since UpdateStatus reads its PortionCount.
            UpdateStatus();
        }

        private void Products_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(m_products.SelectedItem is CommonItemComboBoxItem item))
                return;

            m_project.SelectedProduct = item.DataRow;
            // SelectedPortionTara wins when set; otherwise the Containers row whose Id equals the
            // product's IdContainerPortion, or null if none matches.
            m_project.SelectedTara = m_project.SelectedPortionTara ?? m_project.DataSet.Tables["Containers"].AsEnumerable()
                .FirstOrDefault(x => (int)x["Id"] == (int)item.DataRow["IdContainerPortion"]);

            m_templates.Items.Clear();
            if (m_project.DataSet.Tables.Contains(Project.TemplatesTableName))
            {
                // A DBNull type gives null here, and an int never equals null, so such a product
                // gets no templates.
                var productTypeId = item.DataRow["IdProductType"] as int?;
                foreach (DataRow link in m_project.DataSet.Tables[Project.TemplatesTableName].Rows)
                {
                    var template = m_project.Templates.FirstOrDefault(y => y.Name == (string)link["Name"]);
                    // A link counts only if its product type matches and its Name is one of the
                    // project's templates. For example, a product of type 3 gets every template
                    // linked with type 3.
                    if ((int)link[Project.TemplatesTable_IdProductTypeFieldName] == productTypeId && template != null)
                        m_templates.Items.Add(template);
                }
            }
            if (m_templates.Items.Count > 0)
                m_templates.SelectedIndex = 0;
        }

        private async void Print_Click(object sender, EventArgs e)
        {
            // Disabled for the whole await so a second click cannot start a parallel run.
            m_print.Enabled = false;
            try
            {
                await PrintAsync((int)m_count.Value);
            }
            finally
            {
                m_print.Enabled = true;
            }
        }

        /// <summary>
        /// Prints count labels of the selected product, one registration and journal record each;
        /// a printing error stops the run and is shown.
        /// </summary>
        internal async Task PrintAsync(int count)
        {
            // The first layout of the selected template whose Name contains "portion"
            // (case-sensitive).
            var template = (m_templates.SelectedItem as Common.Label.Template)?.LabelTemplate2024s
                .FirstOrDefault(x => x.Name.Contains("portion"));
            if (m_project.SelectedProduct == null || template == null)
            {
                XtraMessageBox.Show("Не найден макет этикетки!", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            for (int i = 0; i < count; i++)
            {
                // Each label is registered with zero weight before it is printed; if printing
                // fails, this item is passed to Cancel.
                Registrator.RegistrationItem item = m_registrator.RegisterPortion(0m);
                try
                {
                    m_resolver.SetWeight(0m);
                    await m_printer.PrintAsync(template, 1);
                }
                catch (Exception exc)
                {
                    // Null-conditional because Deinitialize may have cleared the registrator
                    // during the await.
                    m_registrator?.Cancel(item);
                    _logger.LogError(exc, "Failed to print");
                    XtraMessageBox.Show(exc is PrintException pe ? $"Ошибка печати!\r\nКод ошибки {pe.PrintState}" : exc.Message,
                        string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }
                // Reached only after a successful print, so failed labels are neither journalled
                // nor saved. With count 3 and a failing second label, one record is written and
                // the third label is never tried.
                m_journal.AddRecord(JournalRecordStatus.Print);
                m_stateSaver?.SaveState();
                // A page deinitialized during the print ends the run with that label.
                if (m_registrator == null)
                    break;
                UpdateStatus();
            }
        }

        private void UpdateStatus()
        {
            // Needs an initialized page; m_registrator is null after Deinitialize.
            m_status.Text = $"Напечатано: {m_registrator.PortionCount}";
        }

        public void Deinitialize()
        {
            // Calling Initialize again rebuilds all of these.
            m_printer?.Dispose();
            m_printer = null;
            m_registrator = null;
            m_resolver = null;
            m_journalWriter = null;
        }
    }
}
