/*
 * Shows a grid where the user enters how many marking codes to order for each GTIN, then sends one
 * order request per GTIN with a positive count. The constructor binds the caller's list to the
 * grid through the binding source, so edits made in the grid change those same items. The click
 * handler reads that list back, checks it and the selected product group, awaits each order call
 * in turn, and appends a record to the order collection held by the HonestSign object. The form
 * then closes with OK after all requests succeed, or with Cancel after the first failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;

using HonestSign.Models;

namespace HonestSign.Controls
{
    /// <summary>Форма с выбором GTIN'ов для заказа кодов маркировки (КМ) из ЧЗ</summary>
    public class OrderForMCCreationForm : XtraForm
    {
        #region [+]Fields

        /// <summary>Описывает настройки, информацию о пользоветеле и о сертификате и предоставляет методы для работы с API ЧЗ "Честного знака"</summary>
        private HonestSign m_honestSign = null;

        private IContainer components = null;
        private SimpleButton sbCreateNewOrder;
        private LayoutControl layoutControl1;
        private GridControl gridControl;
        private BindingSource bindingSource;
        private GridView gridView1;
        private LayoutControlGroup Root;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem3;

        #endregion

        #region [+]Constructors
        /// <summary>Конструктор. Инициализирует новый экземпляр класса</summary>
        /// <param name="gtins">Список объектов <see cref="GtinComboBoxItem"/>, отображаемых на форме и который заполняется пользователем</param>
        /// <param name="honestSign">Описывает настройки, информацию о пользоветеле и о сертификате и предоставляет методы для работы с API ЧЗ "Честного знака"</param>
        /// <exception cref="ArgumentNullException"></exception>
        public OrderForMCCreationForm(List<GtinComboBoxItem> gtins, HonestSign honestSign)
        {
            // Runs before the null check because bindingSource is created here and is assigned on
            // the next lines.
            InitializeComponent();
            if (honestSign == null)
                throw new ArgumentNullException(nameof(honestSign));
            // The click handler casts DataSource back to List<GtinComboBoxItem>, so it must stay a
            // list of that type.
            bindingSource.DataSource = gtins;
            m_honestSign = honestSign;

        }

        #endregion

        #region [+]Events

        /// <summary>Создать заказ</summary>
        private async void sbCreateNewOrder_Click(object sender, EventArgs e)
        {
            // Because the handler is async void, this catch is where errors from the awaited API
            // calls end up.
            try
            {
                //выбираем GTIN-ы, для которых указано ненулевое количество
                var gtins = (List<GtinComboBoxItem>)bindingSource.DataSource;
                // Zero and negative counts are dropped; for example, counts 5, 0 and 3 give two
                // orders.
                gtins = gtins.Where(x => x.Count > 0).ToList();
                if (gtins.Count == 0)
                {
                    XtraMessageBox.Show(
                        owner: this,
                        text: "Надо указать заказываемое количество КМ хоть для одного GTIN",
                        caption: "Заказ КМ из ЧЗ",
                        buttons: MessageBoxButtons.OK,
                        icon: MessageBoxIcon.Warning);
                    // Returning here skips Close at the end, so the form stays open for the user
                    // to correct the input.
                    return;
                }

                //1. CREATE AN ORDER (https://suz.crpt.ru/api/v3/order)
                //POST (https://suz.crpt.ru/api/v3/order?pg=milk)
                if (m_honestSign.Settings.ProductGroup == null)
                {
                    XtraMessageBox.Show(
                        owner: this,
                        text: "Не выбрана товарная группа",
                        caption: "Заказ КМ из ЧЗ",
                        buttons: MessageBoxButtons.OK,
                        icon: MessageBoxIcon.Warning);
                    return;
                }

                // Disabling the button blocks a second click while the awaits below let the UI
                // process messages.
                UseWaitCursor = true;
                sbCreateNewOrder.Enabled = false;
                // Requests are sent one after another, and each request holds a single product.
                foreach (var gtin in gtins)
                {
                    var mcOrderRequest = new MarkingCodesOrderReques();
                    //Обязательный
                    mcOrderRequest.productGroup = m_honestSign.Settings.ProductGroup.ApiName;
                    //Состав заказа KM
                    mcOrderRequest.products = new List<OrderProduct>();
                    mcOrderRequest.products.Add(new OrderProduct
                    {
                        //Обязательный. GTIN продукции
                        gtin = gtin.GTIN.Trim(),
                        //Обязательный. Тип КМ
                        cisType = "UNIT",
                        //Обязательный. Количество КМ
                        quantity = gtin.Count,
                        //Обязательный. Способ нанесения КМ на продукцию
                        serialNumberType = "OPERATOR",
                        //Обязательный для типа заказа KM. Идентификатор шаблона этикетки
                        templateId = m_honestSign.Settings.ProductGroup.TemplateOfMarkingCodes
                    });
                    //Дополнительные атрибуты заказа для типов заказа КМ брендированные стикеры в собственной типографии, брендированные упаковки в собственной типографии
                    //ключи и значения присутствуют в спецификации
                    mcOrderRequest.attributes = new Dictionary<string, string>();
                    // These two attributes are sent with the same fixed values for every GTIN.
                    mcOrderRequest.attributes.Add("releaseMethodType", "PRODUCTION");
                    mcOrderRequest.attributes.Add("createMethodType", "SELF_MADE");

                    // After the await the code resumes on the UI thread, so the collection below
                    // is updated from that thread.
                    var mcOrderResponse = await m_honestSign.CreateOrderForMCAsync(mcOrderRequest);

                    //записываем в список заказов KM
                    var mcOrder = new Models.MarkingCodesOrder();
                    mcOrder.OrderId = mcOrderResponse.OrderId;
                    mcOrder.DateTime1 = DateTime.Now;
                    mcOrder.Product = gtin.Name;
                    mcOrder.GTIN = gtin.GTIN.Trim();
                    mcOrder.Qty = gtin.Count;
                    // Status is null if no known status has the API name "CREATED".
                    mcOrder.Status = m_honestSign.OrdersStatuses.FirstOrDefault(x => x.ApiName == "CREATED");
                    // The response value is added to the current time as a millisecond offset; for
                    // example, 60000 gives one minute from now.
                    mcOrder.DateTime2 = DateTime.Now.AddMilliseconds(mcOrderResponse.ExpectedCompleteTimestamp);
                    m_honestSign.MarkingCodesOrderCollection.Add(mcOrder);
                }
                UseWaitCursor = false;
                // OK tells the caller that every GTIN in the filtered list was ordered and
                // recorded.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Orders created for earlier GTINs before the failure remain in the collection.
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(
                    owner: this,
                    text: ex.Message,
                    caption: "Заказ КМ из ЧЗ",
                    buttons: MessageBoxButtons.OK,
                    icon: MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            }
            // Reached after both the success path and the error path.
            this.Close();
        }
        #endregion

        #region [+]Designer

        protected override void Dispose(bool disposing)
        {
            // components owns bindingSource, so disposing it also releases the binding.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout control stacks the grid (at y 0) above the full-width button (at y 605), and
        /// the grid is bound to bindingSource.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(OrderForMCCreationForm));
            layoutControl1 = new LayoutControl();
            gridControl = new GridControl();
            bindingSource = new BindingSource(components);
            gridView1 = new GridView();
            sbCreateNewOrder = new SimpleButton();
            Root = new LayoutControlGroup();
            layoutControlItem1 = new LayoutControlItem();
            layoutControlItem3 = new LayoutControlItem();
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)gridControl).BeginInit();
            ((ISupportInitialize)bindingSource).BeginInit();
            ((ISupportInitialize)gridView1).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)layoutControlItem1).BeginInit();
            ((ISupportInitialize)layoutControlItem3).BeginInit();
            SuspendLayout();
            //
            // layoutControl1
            //
            layoutControl1.Controls.Add(gridControl);
            layoutControl1.Controls.Add(sbCreateNewOrder);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 0);
            layoutControl1.Margin = new Padding(5);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new Size(1294, 673);
            layoutControl1.TabIndex = 5;
            layoutControl1.Text = "layoutControl1";
            //
            // gridControl
            //
            gridControl.DataSource = bindingSource;
            gridControl.EmbeddedNavigator.Margin = new Padding(9, 8, 9, 8);
            gridControl.Location = new Point(12, 12);
            gridControl.MainView = gridView1;
            gridControl.Margin = new Padding(5);
            gridControl.Name = "gridControl";
            gridControl.Size = new Size(1270, 601);
            gridControl.TabIndex = 4;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView1 });
            //
            // gridView1
            //
            gridView1.DetailHeight = 547;
            gridView1.GridControl = gridControl;
            gridView1.Name = "gridView1";
            //
            // sbCreateNewOrder
            //
            sbCreateNewOrder.Location = new Point(12, 617);
            sbCreateNewOrder.Margin = new Padding(5, 6, 5, 6);
            sbCreateNewOrder.Name = "sbCreateNewOrder";
            sbCreateNewOrder.Size = new Size(1270, 44);
            sbCreateNewOrder.StyleController = layoutControl1;
            sbCreateNewOrder.TabIndex = 4;
            sbCreateNewOrder.Text = "Создать заказ";
            sbCreateNewOrder.Click += new EventHandler(sbCreateNewOrder_Click);
            //
            // Root
            //
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { layoutControlItem1, layoutControlItem3 });
            Root.Name = "Root";
            Root.Size = new Size(1294, 673);
            Root.TextVisible = false;
            //
            // layoutControlItem1
            //
            layoutControlItem1.Control = gridControl;
            layoutControlItem1.Location = new Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(1274, 605);
            layoutControlItem1.TextSize = new Size(0, 0);
            layoutControlItem1.TextVisible = false;
            //
            // layoutControlItem3
            //
            layoutControlItem3.Control = sbCreateNewOrder;
            layoutControlItem3.Location = new Point(0, 605);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new Size(1274, 48);
            layoutControlItem3.TextSize = new Size(0, 0);
            layoutControlItem3.TextVisible = false;
            //
            // OrderForMCCreationForm
            //
            AutoScaleDimensions = new SizeF(12F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1294, 673);
            Controls.Add(layoutControl1);
            IconOptions.Icon = (Icon)resources.GetObject("OrderForMCCreationForm.IconOptions.Icon");
            IconOptions.SvgImage = global::HonestSign.Properties.Resources.HSLogo;
            Margin = new Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OrderForMCCreationForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Новый заказ кодов маркировки";
            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)gridControl).EndInit();
            ((ISupportInitialize)bindingSource).EndInit();
            ((ISupportInitialize)gridView1).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)layoutControlItem1).EndInit();
            ((ISupportInitialize)layoutControlItem3).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
