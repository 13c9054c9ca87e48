/*
 * Shows the aggregation data held by m_honestSign.AggregationDataCollector in a multi-select grid,
 * in one of two views chosen by m_isKITUView: a flat list of AggregationPortion rows or a list of
 * AggregationPallet rows. AttachProject and AttachHonestSign must run before Initialize, because
 * Initialize reads m_project.DataSet and LoadKI reads m_honestSign. Initialize opens a COM barcode
 * scanner whose reads select matching rows, and fills a product combo whose choice selects every
 * row that holds one of that product's codes. Selected rows can be deleted (pallet view) or
 * exported, portions as quoted text lines and pallets as JSON. Deinitialize releases the scanner.
 */
using DevExpress.Data;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using HonestSign.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace HonestSign.Controls
{
    public class StatisticControl : XtraUserControl, IHonestSignControl, IProjectBaseControl, IBaseControl
    {
        /// <summary>
        /// Entry of the product combo. The combo displays ToString, so the caption is built once in
        /// the constructor, and TableReference carries the HonestSignId used to find the product's
        /// rows in HonestSignCodes.
        /// </summary>
        internal class ComboBoxItem
        {
            private string m_caption;

            public int TableReference { get; }

            public ComboBoxItem(string productTypeName, string productName, int codeCount, int tableReference)
            {
                // For example, type "A", product "B" and 3 codes give "A - B - кодов 3".
                m_caption = string.Format("{0} - {1} - кодов {2}", productTypeName, productName, codeCount);
                TableReference = tableReference;
            }

            public override string ToString()
            {
                return m_caption;
            }
        }

        private HonestSign m_honestSign;
        private Common.Project m_project;
        /// <summary>
        /// Created in Initialize and released in Deinitialize; it stays null until Initialize runs.
        /// </summary>
        private Bs.ComScanner.BsComScanner m_scanner;
        /// <summary>
        /// Buffer that LoadKI refills; the grid is bound to a sorted copy of it, not to this list.
        /// </summary>
        private List<AggregationPortion> m_portions;
        /// <summary>
        /// False binds AggregationPortion rows and true binds AggregationPallet rows; the row casts
        /// in every handler rely on this flag matching what is bound.
        /// </summary>
        public bool m_isKITUView;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private DevExpress.XtraEditors.LabelControl labelControl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraBars.BarButtonItem bttnRemoveSelected;
        private DevExpress.XtraBars.BarButtonItem bttnSaveSelectedIntoFiles;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem bttnSaveSelectedIntoFile;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private DevExpress.XtraBars.BarCheckItem barCheckItem_ChangeView;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ChangeView;
        private System.Windows.Forms.SaveFileDialog saveFileDialog_Aggregation;

        public StatisticControl()
        {
            InitializeComponent();
            // Allocated here so that LoadKI can Clear it on its first call.
            m_portions = new List<AggregationPortion>();
        }

        public void AttachHonestSign(HonestSign honestSign)
        {
            m_honestSign = honestSign;
        }

        /// <summary>
        /// Must be called before Initialize, which reads m_project.DataSet.
        /// </summary>
        public void AttachProject(Common.Project project)
        {
            m_project = project;
        }

        /// <summary>
        /// Unsubscribes before disposing so no read reaches this control afterwards. When
        /// Initialize never ran, m_scanner is null and nothing is done.
        /// </summary>
        public void Deinitialize()
        {
            if (m_scanner != null)
            {
                m_scanner.OnReadBarcode -= scanner_OnReadBarcode;
                m_scanner.Dispose();
            }
        }

        public void Initialize()
        {
            labelControl.Text = "Выбранно 0 записей";
            // Subscribed before the try block, so the selection label still updates if opening the
            // scanner or filling the combo fails.
            gridView.SelectionChanged += GridView_SelectionChanged;
            try
            {
                // The wait cursor is reset after the try/catch, so it is restored on success and
                // on failure alike.
                Cursor.Current = Cursors.WaitCursor;

                // Registry.GetValue returns null when the key is absent and the given default when
                // only the value is absent; the ?? makes both cases fall back to "COM0".
                string port = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\BRALEZA\SPD", @"CurrentBSScannerSerialPort", @"COM0") ?? @"COM0";
                m_scanner = new Bs.ComScanner.BsComScanner(port);
                m_scanner.OnReadBarcode += scanner_OnReadBarcode;
                Melvania.Logs.Logger.Trace($"BSCOMScanner start. COM {port}");

                // Starts in the portion view with removal disabled, matching the false default of
                // m_isKITUView.
                barButtonItem_ChangeView.Caption = "Показать КИТУ";
                bttnRemoveSelected.Enabled = false;
                LoadKI();

                repositoryItemComboBox1.Items.Clear();

                // For each product type, its products are those whose IdProductType equals the
                // type's Id. A product adds a combo item only if it has a non-blank
                // SPHonestSignCodesField and at least one HonestSignCodes row with that
                // HonestSignId. For example, field "7" with 3 matching code rows gives an item
                // counting 3 codes with TableReference 7. The (int) casts need int columns; any
                // exception ends the fill in the catch below, keeping the items added so far.
                foreach (DataRow productType in m_project.DataSet.Tables["ProductTypes"].Rows.OfType<DataRow>().ToArray())
                {
                    m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>().Where(y => (int)y["IdProductType"] == (int)productType["Id"]).ToList().ForEach(product =>
                    {
                        if(product.Table.Columns.Contains("SPHonestSignCodesField") && !string.IsNullOrWhiteSpace(Convert.ToString(product["SPHonestSignCodesField"])))
                        {
                            // A value that is not a number makes Convert.ToInt32 throw, which
                            // stops the fill at this product.
                            int id = Convert.ToInt32(product["SPHonestSignCodesField"]);
                            if (m_project.DataSet.Tables.Contains("HonestSignCodes") && m_project.DataSet.Tables["HonestSignCodes"].Rows.Count > 0)
                            {
                                var rows = m_project.DataSet.Tables["HonestSignCodes"].Rows.OfType<DataRow>().Where(x => (int)x["HonestSignId"] == id).ToList();

                                if (rows != null && rows.Count > 0)
                                {
                                    repositoryItemComboBox1.Items.Add(new ComboBoxItem((string)productType["Name"], (string)product["Name"], rows.Count, id));
                                }
                            }
                        }
                    });
                }

                // The handler indexes the sender's Items by SelectedIndex and casts the result, so
                // every combo item must be a ComboBoxItem.
                repositoryItemComboBox1.SelectedIndexChanged += RepositoryItemComboBox1_SelectedIndexChanged;
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Clears the current selection, then for each code of the chosen product scans every grid
        /// row and selects the rows that contain it, so the selection grows across codes. Work
        /// grows as codes times rows. Any failure is logged and shown.
        /// </summary>
        private void RepositoryItemComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var cb = (ComboBoxEdit)sender;
                var cbi = (ComboBoxItem)cb.Properties.Items[cb.SelectedIndex];

                // No table check is needed here, since items exist only when Initialize found rows
                // in HonestSignCodes.
                var codes = m_project.DataSet.Tables["HonestSignCodes"].Rows.OfType<DataRow>().Where(x => (int)x["HonestSignId"] == cbi.TableReference).ToList();

                gridView.GetSelectedRows().ForEach(x => { gridView.UnselectRow(x); });

                codes.ForEach(x =>
                {
                    // The code is read by column position 1, not by name, so this depends on the
                    // table's column order.
                    string code = (string)x[1];

                    // A leading char with code 232 is dropped so it cannot block the substring
                    // match; an empty code makes code[0] throw, which ends the handler in the
                    // catch.
                    if (code[0] == 232)
                    {
                        code = code.Substring(1, code.Length - 1);
                    }

                    for (int i = 0; i < gridView.RowCount; i++)
                    {
                        if (!m_isKITUView)
                        {
                            // In the portion view the TP cell is read by field name and trimmed of
                            // the same leading char before the Contains test.
                            string tp = (string)gridView.GetRowCellValue(i, "TP");

                            if (tp[0] == 232)
                            {
                                tp = tp.Substring(1, tp.Length - 1);
                            }

                            if (tp.Contains(code))
                            {
                                gridView.SelectRow(i);
                                bool b = gridView.IsRowSelected(i);
                            }
                        }
                        else
                        {
                            // In the pallet view a pallet is selected when any portion of any of
                            // its boxes has a TP containing the code; the break ends the box loop
                            // once one is found.
                            var row = (AggregationPallet)gridView.GetRow(i);
                            foreach (var box in row.AggregationBoxes)
                            {
                                var portion = box.AggregationPortions.FirstOrDefault(z => z.TP.Contains(code));
                                if (portion != null)
                                {
                                    gridView.SelectRow(i);
                                    bool b = gridView.IsRowSelected(i);
                                    break;
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Handles each barcode from the scanner. Existing selections are kept, so successive scans
        /// add rows. In the portion view only the first matching row is selected.
        /// </summary>
        void scanner_OnReadBarcode(string barcode)
        {
            try
            {
                // Every row of the view is checked, whether or not it is on screen. The barcode
                // is matched as a substring of TP, without dropping a leading char 232.
                for (int rh = 0; rh < gridView.RowCount; rh++)
                {

                    // Only data rows are cast to model objects.
                    if (gridView.IsDataRow(rh))
                    {
                        if (!m_isKITUView)
                        {
                            // This cast holds only while the portion list is bound, that is while
                            // m_isKITUView is false.
                            AggregationPortion row = (AggregationPortion)gridView.GetRow(rh);

                            if (!row.TP.Contains(barcode))
                            {
                                continue;
                            }

                            gridView.SelectRow(rh);
                            bool b = gridView.IsRowSelected(rh);
                            break;
                        }
                        else
                        {
                            AggregationPallet aggregationPallet = (AggregationPallet)gridView.GetRow(rh);

                            
                            // In the pallet view this break leaves only the box loop, so every
                            // pallet holding the code is selected, while the portion view
                            // stops at the first matching row.
                            foreach (var box in aggregationPallet.AggregationBoxes)
                            {
                                var portion = box.AggregationPortions.FirstOrDefault(z => z.TP.Contains(barcode));
                                if (portion != null)
                                {
                                    gridView.SelectRow(rh);
                                    bool b = gridView.IsRowSelected(rh);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Melvania.Logs.Logger.Error(ex);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Invoke runs the update synchronously on the thread that owns the label. For example,
        /// three checked rows give "Выбранно 3 записей".
        /// </summary>
        private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            labelControl.Invoke(new Action(() =>
            {
                labelControl.Text = string.Format("Выбранно {0} записей", gridView.GetSelectedRows().Length);
            }));
        }

        /// <summary>
        /// Deletes the selected pallets through the collector and reloads the pallet view. The
        /// button is enabled only in the pallet view, which the AggregationPallet cast relies on.
        /// With nothing selected only a warning is shown, and answering No cancels.
        /// </summary>
        private void bttnRemoveSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] rows = gridView.GetSelectedRows();

            if (rows.Length == 0)
            {
                XtraMessageBox.Show(this, "Нет выбранных записей", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            else if (XtraMessageBox.Show(this, "Удалить выбранные записи?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            else
            {
                try
                {
                    foreach (int row in rows)
                    {
                        AggregationPallet aggregationPallet = (AggregationPallet)gridView.GetRow(row);

                        // GetRow gives null for handles without a data object; those are skipped.
                        if (aggregationPallet != null)
                        {
                            m_honestSign.AggregationDataCollector.Delete(aggregationPallet);
                        }
                    }

                    // Unselecting before the reload raises SelectionChanged, so the label count
                    // falls to match the emptied selection.
                    gridView.GetSelectedRows().ForEach(row => { gridView.UnselectRow(row); });

                    LoadKITU();
                }
                catch (Exception ex)
                {
                    Melvania.Logs.Logger.Error(ex);
                    XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
            }
        }

        /// <summary>
        /// Makes one CSV field: CR and LF are removed, each double quote is doubled, and the result
        /// is wrapped in quotes, so commas stay inside the field. For example, ab"c with a trailing
        /// CR LF becomes "ab""c".
        /// </summary>
        string EscapeString(string input)
        {
            string commaIncluded = input.Replace("\r", string.Empty).Replace("\n", string.Empty);

            var builder = new StringBuilder();
            foreach (char c in commaIncluded)
            {
                if (c == '"')
                {
                    builder.Append("\"");
                    builder.Append(c);
                }
                else
                {
                    builder.Append(c);
                }
            }
            return "\"" + builder + "\"";
        }

        /// <summary>
        /// Exports the selected rows in a format set by the view: in the portion view, one quoted
        /// TP per line into a CSV or TXT file; in the pallet view, the pallets as JSON. Zero
        /// selected rows show a warning, and No at the prompt cancels.
        /// </summary>
        private void bttnSaveSelectedIntoFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] rows = gridView.GetSelectedRows();

            if (rows.Length == 0)
            {
                XtraMessageBox.Show(this, "Нет выбранных записей", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            else if (XtraMessageBox.Show(this, "Сохранить выбранные записи?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            else
            {
                if (!m_isKITUView)
                {
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The dialog's DefaultExt is csv, so a name typed without an extension
                        // normally arrives with .csv; any other extension is refused before
                        // anything is written.
                        string extension = Path.GetExtension(saveFileDialog.FileName).ToLower();

                        if (extension != ".csv" && extension != ".txt")
                        {
                            XtraMessageBox.Show(this, "Расширение файла должно быть CSV или TXT", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        List<AggregationPortion> rowsList = new List<AggregationPortion>();

                        foreach (int row in rows)
                        {
                            AggregationPortion portion = (AggregationPortion)gridView.GetRow(row);

                            rowsList.Add(portion);
                        }

                        // OrderBy is stable, so portions with equal GTIN keep their selection
                        // order.
                        rowsList = rowsList.OrderBy(x => x.GTIN).ToList();

                        try
                        {
                            // FileMode.Create truncates an existing file. The writer uses
                            // Encoding.UTF8, which writes a byte order mark first.
                            using (FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
                            {
                                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                                {
                                    foreach (var row in rowsList)
                                    {
                                        sw.WriteLine(EscapeString(row.TP));
                                    }
                                }
                            }
                            XtraMessageBox.Show(this, "Завершено успешно!", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception ex)
                        {
                            Melvania.Logs.Logger.Error(ex);
                            XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        }
                    }
                }

                else
                {
                    try
                    {
                        // Open pallets only prompt for confirmation, but any open box stops the
                        // export. The pallet prompt comes first, so a user can confirm it and
                        // still be stopped by a box.
                        List<AggregationPallet> aggregations = new List<AggregationPallet>();

                        foreach (int row in rows)
                        {
                            AggregationPallet pallet = (AggregationPallet)gridView.GetRow(row);
                            aggregations.Add(pallet);
                        }

                        // FirstOrDefault compared with null works as an existence test, and the &&
                        // means the question is asked only when an open pallet exists.
                        if (aggregations.FirstOrDefault(x => !x.IsClosed) != null && XtraMessageBox.Show(this, "В выборке присутствуют незакрытые паллеты. Все равно сохранить?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }

                        if (aggregations.SelectMany(x => x.AggregationBoxes).FirstOrDefault(x => !x.IsClosed) != null)
                        {
                            XtraMessageBox.Show(this, "В выборке присутствуют незакрытые коробки", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // Null properties are left out of the JSON rather than written as null.
                        JsonSerializerSettings settings = new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        };

                        // The JSON is built before the dialog opens, so a serialization error is
                        // reported without asking for a file.
                        string json = JsonConvert.SerializeObject(aggregations, settings);

                        if (saveFileDialog_Aggregation.ShowDialog() == DialogResult.OK)
                        {
                            string extension = Path.GetExtension(saveFileDialog_Aggregation.FileName).ToLower();

                            if (extension != ".json")
                            {
                                XtraMessageBox.Show(this, "Расширение файла должно быть json", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                            // WriteAllText creates or overwrites the file as UTF-8 without a byte
                            // order mark.
                            File.WriteAllText(saveFileDialog_Aggregation.FileName, json);
                            XtraMessageBox.Show(this, "Завершено успешно!", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        Melvania.Logs.Logger.Error(ex);
                        XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                }
            }
        }

        /// <summary>
        /// Flips m_isKITUView and rebinds the grid. The caption always names the view the next
        /// click switches to, and removal is enabled only in the pallet view.
        /// </summary>
        private void barButtonItem_ChangeView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if(m_isKITUView)
            {
                barButtonItem_ChangeView.Caption = "Показать КИТУ";
                m_isKITUView = false;
                bttnRemoveSelected.Enabled = false;
                LoadKI();
            }
            else
            {
                barButtonItem_ChangeView.Caption = "Показать КИ";
                m_isKITUView = true;
                bttnRemoveSelected.Enabled = true;
                LoadKITU();
            }
        }

        private void LoadKITU()
        {
            // Pallets are bound newest first by DateTime, and PopulateColumns rebuilds the columns
            // from the new row type, since portion and pallet rows have different properties.
            bindingSource.DataSource = m_honestSign.AggregationDataCollector.Pallets.OrderByDescending(x => x.DateTime).ToList();
            gridView.RefreshData();
            gridView.PopulateColumns();
        }

        private void LoadKI()
        {
            // Rebuilds the flat list by appending every portion of every box of every pallet, then
            // binds it newest first.
            m_portions.Clear();

            m_honestSign.AggregationDataCollector.Pallets.ForEach(pallet => 
            {
                pallet.AggregationBoxes.ForEach(box => 
                { 
                    m_portions.AddRange(box.AggregationPortions); 
                }); 
            });

            bindingSource.DataSource = m_portions.OrderByDescending(x => x.DateTime).ToList();
            gridView.RefreshData();
            gridView.PopulateColumns();
        }

        /// <summary>
        /// Disposes the designer-owned components; the scanner is released by Deinitialize, not
        /// here.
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
        /// Builds the layout: the grid is bound through bindingSource with checkbox multi-select,
        /// and the label sits below it. The main bar holds the product combo plus the remove, save
        /// and view buttons, whose click handlers are wired here. The two save dialogs' filters
        /// offer CSV/TXT and JSON, which the save handler checks again after the dialog closes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticControl));
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            labelControl = new DevExpress.XtraEditors.LabelControl();
            gridControl = new DevExpress.XtraGrid.GridControl();
            bindingSource = new System.Windows.Forms.BindingSource(components);
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            barManager = new DevExpress.XtraBars.BarManager(components);
            bar2 = new DevExpress.XtraBars.Bar();
            barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            bttnRemoveSelected = new DevExpress.XtraBars.BarButtonItem();
            bttnSaveSelectedIntoFile = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ChangeView = new DevExpress.XtraBars.BarButtonItem();
            bar3 = new DevExpress.XtraBars.Bar();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            bttnSaveSelectedIntoFiles = new DevExpress.XtraBars.BarButtonItem();
            barCheckItem_ChangeView = new DevExpress.XtraBars.BarCheckItem();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog_Aggregation = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(labelControl);
            layoutControl1.Controls.Add(gridControl);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 46);
            layoutControl1.Margin = new System.Windows.Forms.Padding(4);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(2040, 892);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // labelControl
            // 
            labelControl.Location = new System.Drawing.Point(12, 855);
            labelControl.Margin = new System.Windows.Forms.Padding(4);
            labelControl.Name = "labelControl";
            labelControl.Size = new System.Drawing.Size(122, 25);
            labelControl.StyleController = layoutControl1;
            labelControl.TabIndex = 5;
            labelControl.Text = "labelControl1";
            // 
            // gridControl
            // 
            gridControl.DataSource = bindingSource;
            gridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            gridControl.Location = new System.Drawing.Point(12, 12);
            gridControl.MainView = gridView;
            gridControl.Margin = new System.Windows.Forms.Padding(4);
            gridControl.MenuManager = barManager;
            gridControl.Name = "gridControl";
            gridControl.Size = new System.Drawing.Size(2016, 839);
            gridControl.TabIndex = 4;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            // 
            // gridView
            // 
            gridView.GridControl = gridControl;
            gridView.LevelIndent = 0;
            gridView.Name = "gridView";
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            gridView.PreviewIndent = 0;
            // 
            // barManager
            // 
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar2, bar3 });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.Form = this;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { bttnRemoveSelected, bttnSaveSelectedIntoFiles, barEditItem1, bttnSaveSelectedIntoFile, barCheckItem_ChangeView, barButtonItem_ChangeView });
            barManager.MainMenu = bar2;
            barManager.MaxItemId = 6;
            barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemComboBox1 });
            barManager.StatusBar = bar3;
            // 
            // bar2
            // 
            bar2.BarName = "Main menu";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, barEditItem1, "", false, true, true, 244),
                new DevExpress.XtraBars.LinkPersistInfo(bttnRemoveSelected),
                new DevExpress.XtraBars.LinkPersistInfo(bttnSaveSelectedIntoFile),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ChangeView)});
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            bar2.Text = "Main menu";
            // 
            // barEditItem1
            // 
            barEditItem1.Caption = "Номенклатура";
            barEditItem1.Edit = repositoryItemComboBox1;
            barEditItem1.Id = 2;
            barEditItem1.Name = "barEditItem1";
            barEditItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemComboBox1
            // 
            repositoryItemComboBox1.AutoHeight = false;
            repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // bttnRemoveSelected
            // 
            bttnRemoveSelected.Caption = "Удалить выбранные";
            bttnRemoveSelected.Id = 0;
            bttnRemoveSelected.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bttnRemoveSelected.ImageOptions.SvgImage");
            bttnRemoveSelected.Name = "bttnRemoveSelected";
            bttnRemoveSelected.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            bttnRemoveSelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bttnRemoveSelected_ItemClick);
            // 
            // bttnSaveSelectedIntoFile
            // 
            bttnSaveSelectedIntoFile.Caption = "Сохранить выбранные в файл ";
            bttnSaveSelectedIntoFile.Id = 3;
            bttnSaveSelectedIntoFile.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bttnSaveSelectedIntoFile.ImageOptions.SvgImage");
            bttnSaveSelectedIntoFile.Name = "bttnSaveSelectedIntoFile";
            bttnSaveSelectedIntoFile.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            bttnSaveSelectedIntoFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bttnSaveSelectedIntoFile_ItemClick);
            // 
            // barButtonItem_ChangeView
            // 
            barButtonItem_ChangeView.Caption = "Показать КИТУ";
            barButtonItem_ChangeView.Id = 5;
            barButtonItem_ChangeView.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem_ChangeView.ImageOptions.SvgImage");
            barButtonItem_ChangeView.Name = "barButtonItem_ChangeView";
            barButtonItem_ChangeView.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            barButtonItem_ChangeView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem_ChangeView_ItemClick);
            // 
            // bar3
            // 
            bar3.BarName = "Status bar";
            bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            bar3.DockCol = 0;
            bar3.DockRow = 0;
            bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            bar3.OptionsBar.AllowQuickCustomization = false;
            bar3.OptionsBar.DrawDragBorder = false;
            bar3.OptionsBar.UseWholeRow = true;
            bar3.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Margin = new System.Windows.Forms.Padding(4);
            barDockControlTop.Size = new System.Drawing.Size(2040, 46);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 938);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Margin = new System.Windows.Forms.Padding(4);
            barDockControlBottom.Size = new System.Drawing.Size(2040, 22);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 46);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Margin = new System.Windows.Forms.Padding(4);
            barDockControlLeft.Size = new System.Drawing.Size(0, 892);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(2040, 46);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Margin = new System.Windows.Forms.Padding(4);
            barDockControlRight.Size = new System.Drawing.Size(0, 892);
            // 
            // bttnSaveSelectedIntoFiles
            // 
            bttnSaveSelectedIntoFiles.Caption = "Сохранить выбранные в отдельные файлы";
            bttnSaveSelectedIntoFiles.Id = 1;
            bttnSaveSelectedIntoFiles.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bttnSaveSelectedIntoFiles.ImageOptions.SvgImage");
            bttnSaveSelectedIntoFiles.Name = "bttnSaveSelectedIntoFiles";
            bttnSaveSelectedIntoFiles.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            bttnSaveSelectedIntoFiles.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barCheckItem_ChangeView
            // 
            barCheckItem_ChangeView.Caption = "Показать КИ";
            barCheckItem_ChangeView.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
            barCheckItem_ChangeView.Id = 4;
            barCheckItem_ChangeView.Name = "barCheckItem_ChangeView";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1, layoutControlItem2 });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(2040, 892);
            Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = gridControl;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(2020, 843);
            layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = labelControl;
            layoutControlItem2.Location = new System.Drawing.Point(0, 843);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(2020, 29);
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // saveFileDialog
            // 
            saveFileDialog.DefaultExt = "csv";
            saveFileDialog.Filter = "CSV файлы (*.csv)|*.csv|Текстовые файлы (*.txt)|*.txt";
            // 
            // saveFileDialog_Aggregation
            // 
            saveFileDialog_Aggregation.Filter = "JSON файлы (*.json)|*.json";
            // 
            // StatisticControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "StatisticControl";
            Size = new System.Drawing.Size(2040, 960);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
