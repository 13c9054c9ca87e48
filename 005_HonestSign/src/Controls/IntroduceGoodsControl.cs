/*
 * Lets the user send a putting-into-circulation document for marking codes chosen in a
 * ProductCodesPanel. Its details are edited in a property grid and the TN VED code comes from a
 * text box. Initialize creates the document being edited and binds the grid to the stored
 * documents. A send builds the product list, stores the returned identifier on the document, adds
 * the document to the HonestSign collection, and starts a fresh document that keeps the
 * participant details.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using HonestSign.Models;
using System;
using System.Linq;
using System.Windows.Forms;

namespace HonestSign.Controls
{
    /// <summary>
    /// Ввод в оборот: список отправленных документов и новый документ по выбранным кодам проекта
    /// с реквизитами из таблицы свойств.
    /// </summary>
    public class IntroduceGoodsControl : XtraUserControl, IHonestSignControl, IProjectBaseControl, IBaseControl
    {
        private HonestSign m_honestSign;
        private Common.Project m_project;
        /// <summary>
        /// The document the property grid edits in place. After a successful send it belongs to the
        /// stored collection and is replaced.
        /// </summary>
        private PuttingIntoCirculation m_document;

        private FlowLayoutPanel flowLayoutPanel;
        private LabelControl labelControl_Tnved;
        private TextEdit textEdit_Tnved;
        private SimpleButton simpleButton_Send;
        private ProductCodesPanel productCodesPanel;
        private PropertyGrid propertyGrid_Document;
        private GridControl gridControl;
        private GridView gridView;
        private BindingSource bindingSource;

        public IntroduceGoodsControl()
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

            // Each call replaces the document, so a second Initialize drops anything typed into
            // the property grid.
            m_document = new PuttingIntoCirculation { ProductionDate = DateTime.Today };
            propertyGrid_Document.SelectedObject = m_document;

            LoadDocuments();
        }

        public void Deinitialize()
        {
        }

        private void LoadDocuments()
        {
            // Sorted by ProductionDate, newest first, as a new snapshot list on every call.
            bindingSource.DataSource = m_honestSign.PuttingIntoCirculations.Items.OrderByDescending(x => x.ProductionDate).ToList();
            gridView.RefreshData();
            gridView.PopulateColumns();
        }

        private async void simpleButton_Send_Click(object sender, EventArgs e)
        {
            var codes = productCodesPanel.SelectedCodes;

            if (codes.Count == 0)
            {
                XtraMessageBox.Show(this, "Не выбраны коды маркировки", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                UseWaitCursor = true;

                // Every selected code gets the same trimmed TN VED text, even when the box is
                // empty. Products is set before the send, so it stays on the document if the send
                // fails.
                m_document.Products = codes.Select(x => new IntroduceGoodsProduct { UitCode = x, TnvedCode = textEdit_Tnved.Text.Trim() }).ToList();
                m_document.Identifier = await m_honestSign.SendIntroduceGoodsDocumentAsync(m_document);
                // The sent object itself goes into the collection. For that reason a new object is
                // put into the property grid below instead of this one being cleared.
                m_honestSign.PuttingIntoCirculations.Add(m_document);

                // Реквизиты участника остаются для следующего документа
                m_document = new PuttingIntoCirculation
                {
                    ParticipantINN = m_document.ParticipantINN,
                    ProducerINN = m_document.ProducerINN,
                    OwnerINN = m_document.OwnerINN,
                    ProductionDate = m_document.ProductionDate,
                };
                propertyGrid_Document.SelectedObject = m_document;
                LoadDocuments();
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UseWaitCursor = false;
        }

        private void InitializeComponent()
        {
            flowLayoutPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            labelControl_Tnved = new LabelControl { Text = "Код ТН ВЭД", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            textEdit_Tnved = new TextEdit { Name = "textEdit_Tnved", Width = 150 };
            simpleButton_Send = new SimpleButton { Name = "simpleButton_Send", Text = "Отправить документ по выбранным кодам", AutoSize = true };
            simpleButton_Send.Click += simpleButton_Send_Click;
            flowLayoutPanel.Controls.AddRange(new Control[] { labelControl_Tnved, textEdit_Tnved, simpleButton_Send });

            productCodesPanel = new ProductCodesPanel { Dock = DockStyle.Left, Width = 450 };
            propertyGrid_Document = new PropertyGrid { Name = "propertyGrid_Document", Dock = DockStyle.Right, Width = 400, ToolbarVisible = false };

            bindingSource = new BindingSource();
            gridView = new GridView();
            gridControl = new GridControl { Name = "gridControl", Dock = DockStyle.Fill, DataSource = bindingSource };
            gridControl.MainView = gridView;

            Controls.Add(gridControl);
            Controls.Add(propertyGrid_Document);
            Controls.Add(productCodesPanel);
            Controls.Add(flowLayoutPanel);
            Name = "IntroduceGoodsControl";
            Text = "Ввод в оборот";
        }
    }
}
