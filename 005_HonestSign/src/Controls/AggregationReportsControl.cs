/*
 * Windows Forms control for aggregation reports. Initialize fills the grid with saved reports,
 * newest first. The send button collects closed pallets from the aggregation data collector whose
 * serial number is in no saved report, and checks that every box inside them is closed. It then
 * builds one report with a unit per box and per pallet, sends it, stamps the returned id, the
 * local time and the SENT status, saves it and reloads the grid. The status button asks the
 * service about each selected report and saves the answer. AttachHonestSign must come before
 * Initialize, because loading reads through it.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using HonestSign.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace HonestSign.Controls
{
    /// <summary>
    /// Отчеты об агрегации: список отправленных отчетов, новый отчет по закрытым паллетам
    /// из AggregationDataCollector и обновление статуса выбранных отчетов.
    /// </summary>
    public class AggregationReportsControl : XtraUserControl, IHonestSignControl, IProjectBaseControl, IBaseControl
    {
        private HonestSign m_honestSign;
        private Common.Project m_project;

        private FlowLayoutPanel flowLayoutPanel;
        private LabelControl labelControl_Inn;
        private TextEdit textEdit_Inn;
        private SimpleButton simpleButton_Send;
        private SimpleButton simpleButton_UpdateStatus;
        private GridControl gridControl;
        private GridView gridView;
        private BindingSource bindingSource;

        public AggregationReportsControl()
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

        public void Initialize()
        {
            LoadReports();
        }

        public void Deinitialize()
        {
        }

        private void LoadReports()
        {
            // The list is rebuilt on every call and sorted newest DateTime first before it is
            // bound.
            bindingSource.DataSource = m_honestSign.LoadAggregationReports().OrderByDescending(x => x.DateTime).ToList();
            gridView.RefreshData();
            gridView.PopulateColumns();
        }

        /// <summary>
        /// Единицы агрегации закрытых паллет, еще не вошедших в отправленные отчеты: коробки с кодами
        /// порций и паллеты с кодами коробок.
        /// </summary>
        private AggregationReport MakeReport(List<AggregationPallet> pallets)
        {
            // The INN is read from the text box with surrounding spaces trimmed, so an empty box
            // gives an empty participant id. If no product group is set, ProductGroup is null.
            var report = new AggregationReport
            {
                ProductGroup = m_honestSign.Settings.ProductGroup?.ApiName,
                ParticipantId = textEdit_Inn.Text.Trim(),
            };

            foreach (var pallet in pallets)
            {
                foreach (var box in pallet.AggregationBoxes)
                {
                    // Count and capacity are both the box's portion count, so every box is
                    // reported as full. Its children are the TP codes of its portions.
                    var boxUnit = new AggregationUnit { UnitSerialNumber = box.TPIC, AggregatedItemsCount = box.PortionsCount, AggregationUnitCapacity = box.PortionsCount };
                    boxUnit.STINS.AddRange(box.AggregationPortions.Select(x => x.TP));
                    report.AggregationUnits.Add(boxUnit);
                }

                // The pallet unit is added after its boxes, and its children are the box TPIC
                // codes. For a pallet with 2 boxes of 10 portions, the report gets three units:
                // two with 10 STINS each, then the pallet with 2.
                var palletUnit = new AggregationUnit { UnitSerialNumber = pallet.TPIC, AggregatedItemsCount = pallet.BoxesCount, AggregationUnitCapacity = pallet.BoxesCount };
                palletUnit.STINS.AddRange(pallet.AggregationBoxes.Select(x => x.TPIC));
                report.AggregationUnits.Add(palletUnit);
            }

            return report;
        }

        /// <summary>
        /// Async event handler; exceptions inside the try are logged and shown in a message box
        /// rather than escaping.
        /// </summary>
        private async void simpleButton_Send_Click(object sender, EventArgs e)
        {
            // Collects every UnitSerialNumber already in a saved report, boxes and pallets alike.
            // A pallet counts as reported when its TPIC is among them.
            var reported = new HashSet<string>(m_honestSign.LoadAggregationReports().SelectMany(x => x.AggregationUnits).Select(x => x.UnitSerialNumber));
            var pallets = m_honestSign.AggregationDataCollector.Pallets.Where(x => x.IsClosed && !reported.Contains(x.TPIC)).ToList();

            if (pallets.Count == 0)
            {
                XtraMessageBox.Show(this, "Нет закрытых паллет для отчета", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // One open box in any chosen pallet stops the whole send, so nothing is sent for the
            // other pallets either.
            if (pallets.SelectMany(x => x.AggregationBoxes).FirstOrDefault(x => !x.IsClosed) != null)
            {
                XtraMessageBox.Show(this, "В закрытых паллетах присутствуют незакрытые коробки", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                UseWaitCursor = true;

                var report = MakeReport(pallets);
                // The report is saved only after the send returns an id. If it throws, nothing is
                // saved, so the pallets stay unreported and can be sent again.
                report.ReportId = await m_honestSign.SendAggregationReportAsync(report);
                report.DateTime = DateTime.Now;
                // Null if the loaded statuses have no entry named SENT.
                report.Status = m_honestSign.ReportsStatuses.FirstOrDefault(x => x.ApiName == "SENT");

                m_honestSign.SaveAggregationReport(report);
                LoadReports();
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after both success and a handled failure, since the catch does not rethrow.
            UseWaitCursor = false;
        }

        private async void simpleButton_UpdateStatus_Click(object sender, EventArgs e)
        {
            // The selected rows are captured before any await, so reloading the grid later does
            // not change the list being updated.
            var reports = gridView.GetSelectedRows().Select(x => (AggregationReport)gridView.GetRow(x)).ToList();

            if (reports.Count == 0)
            {
                XtraMessageBox.Show(this, "Нет выбранных записей", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                UseWaitCursor = true;

                foreach (var report in reports)
                {
                    // Reports are queried one at a time. An exception stops the loop, so earlier
                    // reports keep their saved new status and later ones stay untouched.
                    report.Status = await m_honestSign.GetStatusOfReportAsync(report.ReportId);
                    m_honestSign.UpdateAggregationReport(report);
                }
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The reload runs even after a failure, so the grid shows whatever statuses were
            // saved.
            LoadReports();
            UseWaitCursor = false;
        }

        /// <summary>
        /// MultiSelect on the grid view lets the status button act on several selected reports at
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
            flowLayoutPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            labelControl_Inn = new LabelControl { Text = "ИНН участника оборота", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            textEdit_Inn = new TextEdit { Name = "textEdit_Inn", Width = 200 };
            simpleButton_Send = new SimpleButton { Name = "simpleButton_Send", Text = "Отправить отчет по закрытым паллетам", AutoSize = true };
            simpleButton_Send.Click += simpleButton_Send_Click;
            simpleButton_UpdateStatus = new SimpleButton { Name = "simpleButton_UpdateStatus", Text = "Обновить статус выбранных", AutoSize = true };
            simpleButton_UpdateStatus.Click += simpleButton_UpdateStatus_Click;
            flowLayoutPanel.Controls.AddRange(new Control[] { labelControl_Inn, textEdit_Inn, simpleButton_Send, simpleButton_UpdateStatus });

            bindingSource = new BindingSource();
            gridView = new GridView();
            gridView.OptionsSelection.MultiSelect = true;
            gridControl = new GridControl { Name = "gridControl", Dock = DockStyle.Fill, DataSource = bindingSource };
            gridControl.MainView = gridView;

            Controls.Add(gridControl);
            Controls.Add(flowLayoutPanel);
            Name = "AggregationReportsControl";
            Text = "Отчеты об агрегации";
        }
    }
}
