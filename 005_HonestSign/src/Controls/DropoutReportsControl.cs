/*
 * Lets the user send dropout reports for marking codes chosen in a ProductCodesPanel, with a
 * reason from a combo box, and refresh the status of reports already sent. AttachHonestSign and
 * AttachProject store the two sources, and Initialize then fills the code panel, the reason list
 * and the grid. Sending calls the HonestSign service and then adds a record to its stored report
 * collection. Updating queries each selected record's status and saves it back. Both actions end
 * by rebinding the grid from that collection.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Linq;
using System.Windows.Forms;

namespace HonestSign.Controls
{
    /// <summary>
    /// Отчеты о выбытии: список отправленных отчетов, новый отчет по выбранным кодам проекта
    /// с причиной выбытия и обновление статуса выбранных отчетов.
    /// </summary>
    public class DropoutReportsControl : XtraUserControl, IHonestSignControl, IProjectBaseControl, IBaseControl
    {
        /// <summary>
        /// Supplies the reason list, the settings' product group, the stored report collection, the
        /// report statuses and the send and status calls.
        /// </summary>
        private HonestSign m_honestSign;
        private Common.Project m_project;

        private FlowLayoutPanel flowLayoutPanel;
        private LabelControl labelControl_Reason;
        private ComboBoxEdit comboBoxEdit_Reason;
        private SimpleButton simpleButton_Send;
        private SimpleButton simpleButton_UpdateStatus;
        private ProductCodesPanel productCodesPanel;
        private GridControl gridControl;
        private GridView gridView;
        private BindingSource bindingSource;

        public DropoutReportsControl()
        {
            InitializeComponent();
        }

        public void AttachHonestSign(HonestSign honestSign)
        {
            m_honestSign = honestSign;
        }

        public void AttachProject(Common.Project project)
        {
            m_project = project;
        }

        /// <summary>
        /// AttachHonestSign and AttachProject must both be called first, because both fields are
        /// dereferenced here. The reason list is cleared before it is filled, so a second call does
        /// not add duplicates.
        /// </summary>
        public void Initialize()
        {
            productCodesPanel.AttachProject(m_project);

            comboBoxEdit_Reason.Properties.Items.Clear();
            m_honestSign.DropoutReasonItems.ForEach(x => comboBoxEdit_Reason.Properties.Items.Add(x));

            LoadReports();
        }

        public void Deinitialize()
        {
        }

        /// <summary>
        /// Binds a new list sorted newest first on every call, so the grid shows a snapshot that
        /// changes only when this runs again. PopulateColumns rebuilds the columns from the bound
        /// record's properties.
        /// </summary>
        private void LoadReports()
        {
            bindingSource.DataSource = m_honestSign.DropoutReportForDBCollection.Items.OrderByDescending(x => x.DateOfFormation).ToList();
            gridView.RefreshData();
            gridView.PopulateColumns();
        }

        private async void simpleButton_Send_Click(object sender, EventArgs e)
        {
            var codes = productCodesPanel.SelectedCodes;
            var reason = comboBoxEdit_Reason.SelectedItem as DropoutReason;

            // The checks run in the order codes, reason, product group. The first one that fails
            // shows its warning and nothing is sent.
            if (codes.Count == 0)
            {
                XtraMessageBox.Show(this, "Не выбраны коды маркировки", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (reason == null)
            {
                XtraMessageBox.Show(this, "Не выбрана причина выбытия", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (m_honestSign.Settings.ProductGroup == null)
            {
                XtraMessageBox.Show(this, "Не выбрана товарная группа", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                UseWaitCursor = true;

                // If this call throws, no record is added and the catch below shows the message.
                var reportId = await m_honestSign.SendDropoutReportAsync(m_honestSign.Settings.ProductGroup, codes.ToArray(), reason);

                // The record gets a new local Id kept apart from the ReportId the service
                // returned. Status is the first status whose ApiName is SENT, or null if
                // ReportsStatuses has none.
                m_honestSign.DropoutReportForDBCollection.Add(new DropoutReportForDB
                {
                    Id = Guid.NewGuid(),
                    ReportId = reportId,
                    DateOfFormation = DateTime.Now,
                    ProductGroup = m_honestSign.Settings.ProductGroup.ApiName,
                    DropoutReason = reason,
                    Status = m_honestSign.ReportsStatuses.FirstOrDefault(x => x.ApiName == "SENT"),
                    CodesCount = codes.Count,
                    Codes = codes,
                });
                LoadReports();
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UseWaitCursor = false;
        }

        private async void simpleButton_UpdateStatus_Click(object sender, EventArgs e)
        {
            // Each selected row handle is mapped back to the DropoutReportForDB it is bound to.
            // More than one can be chosen because MultiSelect is on.
            var reports = gridView.GetSelectedRows().Select(x => (DropoutReportForDB)gridView.GetRow(x)).ToList();

            if (reports.Count == 0)
            {
                XtraMessageBox.Show(this, "Нет выбранных записей", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                UseWaitCursor = true;

                // Statuses are fetched one report at a time. An exception stops the loop, so
                // reports already queried keep their new status and the rest are left unchanged.
                foreach (var report in reports)
                {
                    report.Status = await m_honestSign.GetStatusOfReportAsync(report.ReportId);
                    m_honestSign.DropoutReportForDBCollection.Update(report);
                }
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after the catch, so partial updates also show in the grid.
            LoadReports();
            UseWaitCursor = false;
        }

        /// <summary>
        /// Controls are added fill first and top last. The top bar and the left code panel
        /// therefore take their space before the grid fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            flowLayoutPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            labelControl_Reason = new LabelControl { Text = "Причина выбытия", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            comboBoxEdit_Reason = new ComboBoxEdit { Name = "comboBoxEdit_Reason", Width = 300 };
            comboBoxEdit_Reason.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            simpleButton_Send = new SimpleButton { Name = "simpleButton_Send", Text = "Отправить отчет по выбранным кодам", AutoSize = true };
            simpleButton_Send.Click += simpleButton_Send_Click;
            simpleButton_UpdateStatus = new SimpleButton { Name = "simpleButton_UpdateStatus", Text = "Обновить статус выбранных", AutoSize = true };
            simpleButton_UpdateStatus.Click += simpleButton_UpdateStatus_Click;
            flowLayoutPanel.Controls.AddRange(new Control[] { labelControl_Reason, comboBoxEdit_Reason, simpleButton_Send, simpleButton_UpdateStatus });

            productCodesPanel = new ProductCodesPanel { Dock = DockStyle.Left, Width = 450 };

            bindingSource = new BindingSource();
            gridView = new GridView();
            gridView.OptionsSelection.MultiSelect = true;
            gridControl = new GridControl { Name = "gridControl", Dock = DockStyle.Fill, DataSource = bindingSource };
            gridControl.MainView = gridView;

            Controls.Add(gridControl);
            Controls.Add(productCodesPanel);
            Controls.Add(flowLayoutPanel);
            Name = "DropoutReportsControl";
            Text = "Отчеты о выбытии";
        }
    }
}
