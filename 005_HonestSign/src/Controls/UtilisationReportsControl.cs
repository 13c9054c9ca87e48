/*
 * Lets the user send utilisation reports for marking codes chosen in a ProductCodesPanel and
 * refresh the status of reports already sent. Initialize puts in a property grid an attributes
 * object matching the settings' product group, and binds the grid to the stored report records. A
 * send wraps the codes and that attributes object in a UtilisationReport and sends its JObject. It
 * then records the returned id with status SENT. Updating queries each selected record's status
 * and saves it back, and both actions end by rebinding the grid.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using HonestSign.Models;
using HonestSign.Models.Attributes.UtilisationReports;
using System;
using System.Linq;
using System.Windows.Forms;

namespace HonestSign.Controls
{
    /// <summary>
    /// Отчеты о нанесении (ОСВ): список отправленных отчетов, новый отчет по выбранным кодам проекта
    /// с атрибутами товарной группы и обновление статуса выбранных отчетов.
    /// </summary>
    public class UtilisationReportsControl : XtraUserControl, IHonestSignControl, IProjectBaseControl, IBaseControl
    {
        private HonestSign m_honestSign;
        private Common.Project m_project;

        private FlowLayoutPanel flowLayoutPanel;
        private SimpleButton simpleButton_Send;
        private SimpleButton simpleButton_UpdateStatus;
        private ProductCodesPanel productCodesPanel;
        /// <summary>
        /// Holds the group-specific attributes object, or nothing when the group has none.
        /// </summary>
        private PropertyGrid propertyGrid_Attributes;
        private GridControl gridControl;
        private GridView gridView;
        private BindingSource bindingSource;

        public UtilisationReportsControl()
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
            productCodesPanel.AttachProject(m_project);

            // The attributes object is chosen once, from the product group set at this moment. ?.
            // turns a missing group into null and an empty grid. A later change of group takes
            // effect only on the next Initialize.
            propertyGrid_Attributes.SelectedObject = CreateAttributes(m_honestSign.Settings.ProductGroup?.ApiName);

            LoadReports();
        }

        public void Deinitialize()
        {
        }

        private void LoadReports()
        {
            bindingSource.DataSource = m_honestSign.UtilisationReportForDBCollection.Items.OrderByDescending(x => x.DateOfFormation).ToList();
            gridView.RefreshData();
            gridView.PopulateColumns();
        }

        /// <summary>
        /// Дополнительные атрибуты отчета для товарной группы
        /// </summary>
        private static object CreateAttributes(string productGroup)
        {
            // Maps a product group ApiName to a new, empty attributes object; for example, milk
            // gives a UrMilkAttrubute. Null, or any name not listed, gives null, and the report
            // then carries no group attributes.
            switch (productGroup)
            {
                case "milk": return new UrMilkAttrubute();
                case "water": return new UrWaterAttrubute();
                case "beer": return new UrBeerAttribute();
                case "petfood": return new UrPetfoodAttribute();
                case "seafood": return new UrSeafoodAttribute();
                case "meat": return new UrMeatAttribute();
                case "vegetableoil": return new UrVegetableoilAttribute();
                case "grocery": return new UrGroceryAttribute();
                case "nabeer": return new UrNabeerAttribute();
                case "softdrinks": return new UrSoftdrinksAttribute();
                default: return null;
            }
        }

        private async void simpleButton_Send_Click(object sender, EventArgs e)
        {
            var codes = productCodesPanel.SelectedCodes;

            if (codes.Count == 0)
            {
                XtraMessageBox.Show(this, "Не выбраны коды маркировки", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The attributes check does not repeat this one. A group with no attributes object
            // still sends, with null Attributes.
            if (m_honestSign.Settings.ProductGroup == null)
            {
                XtraMessageBox.Show(this, "Не выбрана товарная группа", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                UseWaitCursor = true;

                // Attributes is the very object shown in the property grid. Its current values go
                // into the report and stay in the grid for the next one.
                var report = new UtilisationReport
                {
                    ProductGroup = m_honestSign.Settings.ProductGroup.ApiName,
                    MarkingCodes = codes,
                    Attributes = propertyGrid_Attributes.SelectedObject,
                };
                // The record below is built only if this call returns. On an exception the catch
                // shows the message and nothing is stored.
                var reportId = await m_honestSign.SendUtilisationReportAsync(report.GetJObject());

                // Status is the first status whose ApiName is SENT, or null if none matches. Id is
                // a new local Guid kept apart from the service's ReportId.
                m_honestSign.UtilisationReportForDBCollection.Add(new UtilisationReportForDB
                {
                    Id = Guid.NewGuid(),
                    ReportId = reportId,
                    DateOfFormation = DateTime.Now,
                    ProductGroup = report.ProductGroup,
                    CodesCount = codes.Count,
                    Codes = codes,
                    Status = m_honestSign.ReportsStatuses.FirstOrDefault(x => x.ApiName == "SENT"),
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
            // Each selected row handle is mapped back to the UtilisationReportForDB it is bound
            // to. MultiSelect is on, so several can be chosen.
            var reports = gridView.GetSelectedRows().Select(x => (UtilisationReportForDB)gridView.GetRow(x)).ToList();

            if (reports.Count == 0)
            {
                XtraMessageBox.Show(this, "Нет выбранных записей", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                UseWaitCursor = true;

                // One request per report, awaited in turn. An exception stops the loop, so only
                // the reports before it get the new status.
                foreach (var report in reports)
                {
                    report.Status = await m_honestSign.GetStatusOfReportAsync(report.ReportId);
                    m_honestSign.UtilisationReportForDBCollection.Update(report);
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
        /// Controls are added fill first and top last. The top bar, the left code panel and the
        /// right property grid therefore take their space before the grid fills the middle.
        /// </summary>
        private void InitializeComponent()
        {
            flowLayoutPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            simpleButton_Send = new SimpleButton { Name = "simpleButton_Send", Text = "Отправить отчет по выбранным кодам", AutoSize = true };
            simpleButton_Send.Click += simpleButton_Send_Click;
            simpleButton_UpdateStatus = new SimpleButton { Name = "simpleButton_UpdateStatus", Text = "Обновить статус выбранных", AutoSize = true };
            simpleButton_UpdateStatus.Click += simpleButton_UpdateStatus_Click;
            flowLayoutPanel.Controls.AddRange(new Control[] { simpleButton_Send, simpleButton_UpdateStatus });

            productCodesPanel = new ProductCodesPanel { Dock = DockStyle.Left, Width = 450 };
            propertyGrid_Attributes = new PropertyGrid { Name = "propertyGrid_Attributes", Dock = DockStyle.Right, Width = 400, ToolbarVisible = false };

            bindingSource = new BindingSource();
            gridView = new GridView();
            gridView.OptionsSelection.MultiSelect = true;
            gridControl = new GridControl { Name = "gridControl", Dock = DockStyle.Fill, DataSource = bindingSource };
            gridControl.MainView = gridView;

            Controls.Add(gridControl);
            Controls.Add(propertyGrid_Attributes);
            Controls.Add(productCodesPanel);
            Controls.Add(flowLayoutPanel);
            Name = "UtilisationReportsControl";
            Text = "Отчеты о нанесении";
        }
    }
}
