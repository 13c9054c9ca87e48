/*
 * Shows a work status as three linked grids: pallets, the boxes on a pallet, and the products in a
 * box. The constructor binds the pallet list. Selecting a pallet row rebinds the box grid and
 * shows the first box's products, and selecting a box row rebinds the product grid. Two print
 * buttons collect the items whose IsSelected flag is set, check the report template path from
 * WorkStatusSettings, load that report and preview it. A third button opens the settings dialog
 * for the same work status. The layout is built in code through small setup helpers.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;
using DevExpress.XtraReports.UI;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Представляет окно с информацией о состав.
    /// </summary>
    public class WorkStatusForm : XtraForm
    {
        #region Зависимости

        /// <summary>
        /// Фабрика для создания логгеров.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;

        #endregion

        #region Поля

        /// <summary>
        /// Информация о состояни.
        /// </summary>
        private WorkStatus m_workStatus;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Инициализирует объект типа <see cref="WorkStatusForm"/>.
        /// </summary>
        public WorkStatusForm(WorkStatus workStatus, ILoggerFactory loggerFactory)
        {
            //установка зависимостей
            _loggerFactory = loggerFactory;

            // InitializeComponent creates palletsBindingSource, so it must run before the binding
            // below or that assignment hits a null field.
            InitializeComponent();

            //сохранение состояния работы
            m_workStatus = workStatus;

            //заполнение списка паллет
            palletsBindingSource.DataSource = m_workStatus.Pallets;
        }

        #endregion


        /// <summary>
        /// Prints one packing-list report for every pallet whose IsSelected flag is true. This flag
        /// is read from the model, not from the rows highlighted in the grid.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            //выбранные паллеты
            var pallets = m_workStatus.Pallets.Where(x => x.IsSelected).ToList();

            // With no flagged pallet, the user gets an error box and no report is loaded.
            if (pallets.Count == 0)
            {
                XtraMessageBox.Show(this, "Паллета не выбрана", "Упаковочный лист на паллету", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            //проверка настроек
            if (string.IsNullOrWhiteSpace(WorkStatusSettings.Instance.PalletPackingListTemplate))
            {
                XtraMessageBox.Show(this, "Шаблон не задан", "Упаковочный лист на паллету", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The blank-path check runs first, so File.Exists only ever receives a non-empty path.
            if (!File.Exists(WorkStatusSettings.Instance.PalletPackingListTemplate))
            {
                XtraMessageBox.Show(this, "Файл шаблона не найден", "Упаковочный лист на паллету", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //создание отчета
            using var report = XtraReport.FromFile(WorkStatusSettings.Instance.PalletPackingListTemplate, true);
            // All selected pallets form one data source, so a single report covers them all.
            report.DataSource = pallets;

            //просмотр отчета
            using var printTool = new ReportPrintTool(report);
            // The preview is modal, so the using declarations dispose the print tool and report
            // only after the dialog closes.
            printTool.ShowPreviewDialog();
        }

        /// <summary>
        /// Prints a packing list for flagged boxes, gathered from every pallet rather than only the
        /// pallet highlighted in the grid.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            List<Box> boxes = new List<Box>();

            // Boxes are appended in pallet order. For example, pallet A with box 2 flagged and
            // pallet B with box 3 flagged yields [A2, B3].
            m_workStatus.Pallets.ForEach(x =>
            {
                var list = x.Boxes.Where(y => y.IsSelected).ToList();
                boxes.AddRange(list);
            });

            if (boxes.Count == 0)
            {
                XtraMessageBox.Show(this, "Ящик не выбран", "Упаковочный лист на ящик", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            //проверка настроек
            if (string.IsNullOrWhiteSpace(WorkStatusSettings.Instance.BoxPackingListTemplate))
            {
                XtraMessageBox.Show(this, "Шаблон не задан", "Упаковочный лист на ящик", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!File.Exists(WorkStatusSettings.Instance.BoxPackingListTemplate))
            {
                XtraMessageBox.Show(this, "Файл шаблона не найден", "Упаковочный лист на ящик", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //создание отчета
            using var report = XtraReport.FromFile(WorkStatusSettings.Instance.BoxPackingListTemplate, true);
            report.DataSource = boxes;

            //просмотр отчета
            using var printTool = new ReportPrintTool(report);
            printTool.ShowPreviewDialog();
        }

        /// <summary>
        /// Rows allow multi-select, but only the first selected row drives the child grids.
        /// </summary>
        private void gridView2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = gridView2.GetSelectedRows();
            // With no selection, the box and product grids keep their previous contents.
            if (row.Length == 0) return;

            var pallet = (Pallet)gridView2.GetRow(row[0]);


            boxesBindingSource.DataSource = pallet.Boxes;
            // Shows the products of the pallet's first box. A pallet with no boxes gives null
            // here, which empties the product grid.
            productsBindingSource.DataSource = pallet.Boxes.FirstOrDefault()?.Products;

        }

        /// <summary>
        /// Only the first selected box row is used, and an empty selection leaves the product grid
        /// unchanged.
        /// </summary>
        private void gridView3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = gridView3.GetSelectedRows();
            if (row.Length == 0) return;

            var box = (Box)gridView3.GetRow(row[0]);


            productsBindingSource.DataSource = box.Products;
        }

        /// <summary>
        /// The dialog works on the same m_workStatus instance and gets a fresh logger each time it
        /// opens.
        /// </summary>
        private void simpleButton3_Click(object sender, EventArgs e)
        {
            using var form = new WorkStatusSettingsForm(m_workStatus, _loggerFactory.CreateLogger<WorkStatusSettingsForm>());
            form.ShowDialog();
        }

        #region Элементы формы

        private IContainer components;
        private LayoutControl layoutControl1;
        private LayoutControlGroup Root;
        private GridControl productsGridControl;
        private GridView gridView1;
        private LayoutControlItem layoutControlItem1;
        private BindingSource productsBindingSource;
        private SimpleButton simpleButton1;
        private LayoutControlItem layoutControlItem2;
        private SimpleButton simpleButton2;
        private LayoutControlItem layoutControlItem3;
        private GridControl palletsGridControl;
        private GridView gridView2;
        private LayoutControlItem layoutControlItem4;
        private BindingSource palletsBindingSource;
        private GridControl boxesGridControl;
        private BindingSource boxesBindingSource;
        private GridView gridView3;
        private LayoutControlItem layoutControlItem5;
        private LabelControl labelControl1;
        private LayoutControlItem layoutControlItem6;
        private LabelControl labelControl3;
        private LabelControl labelControl2;
        private LayoutControlItem layoutControlItem7;
        private LayoutControlItem layoutControlItem8;
        private SimpleButton simpleButton3;
        private LayoutControlItem layoutControlItem9;

        /// <summary>
        /// The components container owns the three binding sources, so disposing it releases them
        /// with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every ISupportInitialize object is put into init mode before its properties are set and
        /// is ended in the same order afterwards. layoutControl1 begins first and is also
        /// layout-suspended, and the same ordering is mirrored at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(WorkStatusForm));
            var headerFont = new Font("Times New Roman", 13.8F, FontStyle.Bold, GraphicsUnit.Point, 204);
            layoutControl1 = new LayoutControl();
            simpleButton3 = new SimpleButton();
            labelControl3 = new LabelControl();
            labelControl2 = new LabelControl();
            labelControl1 = new LabelControl();
            boxesGridControl = new GridControl();
            boxesBindingSource = new BindingSource(components);
            gridView3 = new GridView();
            palletsGridControl = new GridControl();
            palletsBindingSource = new BindingSource(components);
            gridView2 = new GridView();
            simpleButton2 = new SimpleButton();
            simpleButton1 = new SimpleButton();
            productsGridControl = new GridControl();
            productsBindingSource = new BindingSource(components);
            gridView1 = new GridView();
            Root = new LayoutControlGroup();
            layoutControlItem1 = new LayoutControlItem();
            layoutControlItem2 = new LayoutControlItem();
            layoutControlItem3 = new LayoutControlItem();
            layoutControlItem4 = new LayoutControlItem();
            layoutControlItem5 = new LayoutControlItem();
            layoutControlItem6 = new LayoutControlItem();
            layoutControlItem7 = new LayoutControlItem();
            layoutControlItem8 = new LayoutControlItem();
            layoutControlItem9 = new LayoutControlItem();

            var initializables = new ISupportInitialize[]
            {
                layoutControl1, boxesGridControl, boxesBindingSource, gridView3,
                palletsGridControl, palletsBindingSource, gridView2,
                productsGridControl, productsBindingSource, gridView1, Root,
                layoutControlItem1, layoutControlItem2, layoutControlItem3,
                layoutControlItem4, layoutControlItem5, layoutControlItem6,
                layoutControlItem7, layoutControlItem8, layoutControlItem9
            };

            initializables[0].BeginInit();
            layoutControl1.SuspendLayout();
            for (int i = 1; i < initializables.Length; i++)
                initializables[i].BeginInit();
            SuspendLayout();

            // layoutControl1
            layoutControl1.Controls.Add(simpleButton3);
            layoutControl1.Controls.Add(labelControl3);
            layoutControl1.Controls.Add(labelControl2);
            layoutControl1.Controls.Add(labelControl1);
            layoutControl1.Controls.Add(boxesGridControl);
            layoutControl1.Controls.Add(palletsGridControl);
            layoutControl1.Controls.Add(simpleButton2);
            layoutControl1.Controls.Add(simpleButton1);
            layoutControl1.Controls.Add(productsGridControl);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 0);
            layoutControl1.Margin = new Padding(7, 3, 7, 3);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new Size(2283, 1138);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";

            // simpleButton3
            simpleButton3.Appearance.Font = headerFont;
            simpleButton3.Appearance.Options.UseFont = true;
            simpleButton3.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("simpleButton3.ImageOptions.SvgImage");
            simpleButton3.Location = new Point(1519, 1054);
            simpleButton3.Margin = new Padding(5);
            simpleButton3.Name = "simpleButton3";
            simpleButton3.Size = new Size(752, 72);
            simpleButton3.StyleController = layoutControl1;
            simpleButton3.TabIndex = 12;
            simpleButton3.Text = "Настройки";
            simpleButton3.Click += simpleButton3_Click;

            // labelControl3
            SetupLabel(labelControl3, headerFont, "labelControl3", new Point(12, 493), new Size(131, 42), 11, "Порции");

            // labelControl2
            SetupLabel(labelControl2, headerFont, "labelControl2", new Point(12, 236), new Size(121, 42), 10, "Ящики");

            // labelControl1
            SetupLabel(labelControl1, headerFont, "labelControl1", new Point(12, 12), new Size(154, 42), 9, "Паллеты");

            // boxesGridControl
            boxesGridControl.DataSource = boxesBindingSource;
            boxesGridControl.EmbeddedNavigator.Margin = new Padding(9, 8, 9, 8);
            boxesGridControl.Location = new Point(12, 282);
            boxesGridControl.MainView = gridView3;
            boxesGridControl.Margin = new Padding(5);
            boxesGridControl.Name = "boxesGridControl";
            boxesGridControl.Size = new Size(2259, 207);
            boxesGridControl.TabIndex = 8;
            boxesGridControl.ViewCollection.AddRange(new BaseView[] { gridView3 });

            // gridView3
            SetupSelectableGridView(gridView3, boxesGridControl, "gridView3");
            gridView3.SelectionChanged += gridView3_SelectionChanged;

            // palletsGridControl
            palletsGridControl.DataSource = palletsBindingSource;
            palletsGridControl.EmbeddedNavigator.Margin = new Padding(9, 8, 9, 8);
            palletsGridControl.Location = new Point(12, 58);
            palletsGridControl.MainView = gridView2;
            palletsGridControl.Margin = new Padding(5);
            palletsGridControl.Name = "palletsGridControl";
            palletsGridControl.Size = new Size(2259, 174);
            palletsGridControl.TabIndex = 7;
            palletsGridControl.ViewCollection.AddRange(new BaseView[] { gridView2 });

            // gridView2
            SetupSelectableGridView(gridView2, palletsGridControl, "gridView2");
            gridView2.SelectionChanged += gridView2_SelectionChanged;

            // simpleButton2
            simpleButton2.Appearance.Font = headerFont;
            simpleButton2.Appearance.Options.UseFont = true;
            simpleButton2.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("simpleButton2.ImageOptions.SvgImage");
            simpleButton2.Location = new Point(766, 1054);
            simpleButton2.Margin = new Padding(5);
            simpleButton2.Name = "simpleButton2";
            simpleButton2.Size = new Size(749, 72);
            simpleButton2.StyleController = layoutControl1;
            simpleButton2.TabIndex = 6;
            simpleButton2.Text = "Печать ящика";
            simpleButton2.Click += simpleButton2_Click;

            // simpleButton1
            simpleButton1.Appearance.Font = headerFont;
            simpleButton1.Appearance.Options.UseFont = true;
            simpleButton1.ImageOptions.Location = ImageLocation.TopCenter;
            simpleButton1.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("simpleButton1.ImageOptions.SvgImage");
            simpleButton1.Location = new Point(12, 1054);
            simpleButton1.Margin = new Padding(7, 6, 7, 6);
            simpleButton1.Name = "simpleButton1";
            simpleButton1.Size = new Size(750, 72);
            simpleButton1.StyleController = layoutControl1;
            simpleButton1.TabIndex = 5;
            simpleButton1.Text = "Печать паллеты";
            simpleButton1.Click += simpleButton1_Click;

            // productsGridControl
            productsGridControl.DataSource = productsBindingSource;
            productsGridControl.EmbeddedNavigator.Margin = new Padding(7, 3, 7, 3);
            productsGridControl.Font = new Font("Times New Roman", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 204);
            productsGridControl.Location = new Point(12, 539);
            productsGridControl.MainView = gridView1;
            productsGridControl.Margin = new Padding(7, 3, 7, 3);
            productsGridControl.Name = "productsGridControl";
            productsGridControl.Size = new Size(2259, 511);
            productsGridControl.TabIndex = 4;
            productsGridControl.ViewCollection.AddRange(new BaseView[] { gridView1 });

            // gridView1
            gridView1.Appearance.HeaderPanel.Font = new Font("Times New Roman", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 204);
            gridView1.Appearance.HeaderPanel.Options.UseFont = true;
            gridView1.Appearance.Row.Font = new Font("Times New Roman", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 204);
            gridView1.Appearance.Row.Options.UseFont = true;
            gridView1.Appearance.ViewCaption.Font = new Font("Times New Roman", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 204);
            gridView1.Appearance.ViewCaption.Options.UseFont = true;
            gridView1.DetailHeight = 547;
            gridView1.GridControl = productsGridControl;
            gridView1.Name = "gridView1";
            gridView1.OptionsView.ShowGroupPanel = false;

            // Root
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[]
            {
                layoutControlItem1, layoutControlItem2, layoutControlItem3,
                layoutControlItem4, layoutControlItem5, layoutControlItem6,
                layoutControlItem7, layoutControlItem8, layoutControlItem9
            });
            Root.Name = "Root";
            Root.Size = new Size(2283, 1138);
            Root.TextVisible = false;

            // элементы разметки
            SetupLayoutItem(layoutControlItem1, productsGridControl, "layoutControlItem1", new Point(0, 527), new Size(2263, 515), new Size(178, 37));
            SetupLayoutItem(layoutControlItem2, simpleButton1, "layoutControlItem2", new Point(0, 1042), new Size(754, 76), null);
            SetupLayoutItem(layoutControlItem3, simpleButton2, "layoutControlItem3", new Point(754, 1042), new Size(753, 76), null);
            SetupLayoutItem(layoutControlItem4, palletsGridControl, "layoutControlItem4", new Point(0, 46), new Size(2263, 178), new Size(178, 37));
            SetupLayoutItem(layoutControlItem5, boxesGridControl, "layoutControlItem5", new Point(0, 270), new Size(2263, 211), new Size(178, 37));
            SetupLayoutItem(layoutControlItem6, labelControl1, "layoutControlItem6", new Point(0, 0), new Size(2263, 46), null);
            SetupLayoutItem(layoutControlItem7, labelControl2, "layoutControlItem7", new Point(0, 224), new Size(2263, 46), null);
            SetupLayoutItem(layoutControlItem8, labelControl3, "layoutControlItem8", new Point(0, 481), new Size(2263, 46), null);
            SetupLayoutItem(layoutControlItem9, simpleButton3, "layoutControlItem9", new Point(1507, 1042), new Size(756, 76), new Size(156, 48));

            // WorkStatusForm
            AutoScaleDimensions = new SizeF(192F, 192F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(2283, 1138);
            Controls.Add(layoutControl1);
            IconOptions.Icon = (Icon)resources.GetObject("WorkStatusForm.IconOptions.Icon");
            Margin = new Padding(7, 3, 7, 3);
            Name = "WorkStatusForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Статус работы";

            initializables[0].EndInit();
            layoutControl1.ResumeLayout(false);
            for (int i = 1; i < initializables.Length; i++)
                initializables[i].EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Applies the shared header font and places a caption label inside layoutControl1, which
        /// then controls its styling.
        /// </summary>
        private void SetupLabel(LabelControl label, Font font, string name, Point location, Size size, int tabIndex, string text)
        {
            label.Appearance.Font = font;
            label.Appearance.Options.UseFont = true;
            label.Location = location;
            label.Margin = new Padding(5);
            label.Name = name;
            label.Size = size;
            label.StyleController = layoutControl1;
            label.TabIndex = tabIndex;
            label.Text = text;
        }

        /// <summary>
        /// Turning on multi-select lets several rows be highlighted. Turning off master-detail
        /// keeps each grid showing only its own level instead of expanding nested boxes or
        /// products.
        /// </summary>
        private static void SetupSelectableGridView(GridView view, GridControl grid, string name)
        {
            view.Appearance.HeaderPanel.Font = new Font("Times New Roman", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 204);
            view.Appearance.HeaderPanel.Options.UseFont = true;
            view.Appearance.Row.Font = new Font("Times New Roman", 13.8F, FontStyle.Regular, GraphicsUnit.Point, 204);
            view.Appearance.Row.Options.UseFont = true;
            view.DetailHeight = 547;
            view.GridControl = grid;
            view.Name = name;
            view.OptionsDetail.EnableMasterViewMode = false;
            view.OptionsSelection.MultiSelect = true;
            view.OptionsView.ShowGroupPanel = false;
        }

        /// <summary>
        /// A null minSize leaves the item's default size constraints unchanged. A value sets
        /// MinSize and switches the item to custom constraints. Item captions are hidden with a
        /// zero text size, so the controls fill their whole cell.
        /// </summary>
        private static void SetupLayoutItem(LayoutControlItem item, Control control, string name, Point location, Size size, Size? minSize)
        {
            item.Control = control;
            item.Location = location;
            if (minSize.HasValue)
                item.MinSize = minSize.Value;
            item.Name = name;
            item.Size = size;
            if (minSize.HasValue)
                item.SizeConstraintsType = SizeConstraintsType.Custom;
            item.TextSize = new Size(0, 0);
            item.TextVisible = false;
        }

        #endregion
    }
}
