/*
 * Lets the user send a withdrawal-from-circulation document for marking codes chosen in a
 * ProductCodesPanel. The reason comes from a combo box and the details from a property grid.
 * Initialize fills the reason list and creates the Receipt being edited, with today's dates and
 * document type UTD. A send copies the receipt's document fields into one product per code, sends
 * the receipt, and stores it in the HonestSign collection. It then starts a fresh receipt that
 * keeps only the INN.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using HonestSign.Models;
using System;
using System.Linq;
using System.Windows.Forms;

namespace HonestSign.Controls
{
    /// <summary>
    /// Вывод из оборота: список отправленных документов и новый документ по выбранным кодам проекта
    /// с причиной и реквизитами из таблицы свойств.
    /// </summary>
    public class ReceiptControl : XtraUserControl, IHonestSignControl, IProjectBaseControl, IBaseControl
    {
        private HonestSign m_honestSign;
        private Common.Project m_project;
        /// <summary>
        /// The receipt the property grid edits in place. After a successful send it belongs to the
        /// stored collection.
        /// </summary>
        private Receipt m_receipt;

        private FlowLayoutPanel flowLayoutPanel;
        private LabelControl labelControl_Reason;
        private ComboBoxEdit comboBoxEdit_Reason;
        private SimpleButton simpleButton_Send;
        private ProductCodesPanel productCodesPanel;
        private PropertyGrid propertyGrid_Receipt;
        private GridControl gridControl;
        private GridView gridView;
        private BindingSource bindingSource;

        public ReceiptControl()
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

            comboBoxEdit_Reason.Properties.Items.Clear();
            m_honestSign.ReceiptReasonItems.ForEach(x => comboBoxEdit_Reason.Properties.Items.Add(x));

            // The same defaults are used for the fresh receipt after a send. Calling Initialize
            // again discards any edits made in the grid.
            m_receipt = new Receipt { ActionDate = DateTime.Today, DocumentDate = DateTime.Today, DocumentType = "UTD" };
            propertyGrid_Receipt.SelectedObject = m_receipt;

            LoadReceipts();
        }

        public void Deinitialize()
        {
        }

        private void LoadReceipts()
        {
            // Sorted by ActionDate, newest first, as a new snapshot list on every call.
            bindingSource.DataSource = m_honestSign.ReceiptCollection.Items.OrderByDescending(x => x.ActionDate).ToList();
            gridView.RefreshData();
            gridView.PopulateColumns();
        }

        private async void simpleButton_Send_Click(object sender, EventArgs e)
        {
            var codes = productCodesPanel.SelectedCodes;
            // SelectedItem is null, or not a ReceiptReason, when nothing is picked; the check
            // below catches both.
            var reason = comboBoxEdit_Reason.SelectedItem as ReceiptReason;

            if (codes.Count == 0)
            {
                XtraMessageBox.Show(this, "Не выбраны коды маркировки", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (reason == null)
            {
                XtraMessageBox.Show(this, "Не выбрана причина вывода из оборота", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                UseWaitCursor = true;

                // The reason's ApiName becomes the receipt's Action. The document fields are
                // copied into each product at this moment, so later edits in the grid do not
                // change products already built.
                m_receipt.Action = reason.ApiName;
                m_receipt.ReceiptProducts = codes.Select(x => new ReceiptProduct
                {
                    Cis = x,
                    DocumentType = m_receipt.DocumentType,
                    DocumentNumber = m_receipt.DocumentNumber,
                    DocumentDate = m_receipt.DocumentDate,
                    PrimaryDocumentCustomName = m_receipt.PrimaryDocumentCustomName,
                }).ToList();
                // The identifier is put on the same object that is then stored. The stored receipt
                // and the edited one stay one instance until the replacement below.
                m_receipt.Identifier = await m_honestSign.SendReceiptDocumentAsync(m_receipt);
                m_honestSign.ReceiptCollection.Add(m_receipt);

                // ИНН участника остается для следующего документа
                m_receipt = new Receipt { Inn = m_receipt.Inn, ActionDate = DateTime.Today, DocumentDate = DateTime.Today, DocumentType = "UTD" };
                propertyGrid_Receipt.SelectedObject = m_receipt;
                LoadReceipts();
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
            labelControl_Reason = new LabelControl { Text = "Причина вывода из оборота", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            comboBoxEdit_Reason = new ComboBoxEdit { Name = "comboBoxEdit_Reason", Width = 300 };
            comboBoxEdit_Reason.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            simpleButton_Send = new SimpleButton { Name = "simpleButton_Send", Text = "Отправить документ по выбранным кодам", AutoSize = true };
            simpleButton_Send.Click += simpleButton_Send_Click;
            flowLayoutPanel.Controls.AddRange(new Control[] { labelControl_Reason, comboBoxEdit_Reason, simpleButton_Send });

            productCodesPanel = new ProductCodesPanel { Dock = DockStyle.Left, Width = 450 };
            propertyGrid_Receipt = new PropertyGrid { Name = "propertyGrid_Receipt", Dock = DockStyle.Right, Width = 400, ToolbarVisible = false };

            bindingSource = new BindingSource();
            gridView = new GridView();
            gridControl = new GridControl { Name = "gridControl", Dock = DockStyle.Fill, DataSource = bindingSource };
            gridControl.MainView = gridView;

            Controls.Add(gridControl);
            Controls.Add(propertyGrid_Receipt);
            Controls.Add(productCodesPanel);
            Controls.Add(flowLayoutPanel);
            Name = "ReceiptControl";
            Text = "Вывод из оборота";
        }
    }
}
