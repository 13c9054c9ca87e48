/*
 * Lets the user build and maintain sources of marking codes in the project's DataSet. Each source
 * is one HonestSigns row, and its codes live in HonestSignCodes rows linked by HonestSignId.
 * Sources can be created from one PDF file, from every PDF in a directory, or from a CSV/TXT file
 * with one code per line. Update reloads each selected source from its stored path and records a
 * per-row status that the grid shows as an icon on the load-time cell and as a tooltip. Remove
 * deletes a source's codes and then its row. AttachProject must be called before any toolbar
 * action, because every handler reads m_project.
 */
using HonestSign;
using HonestSign.Controls;
using Common;
using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace SimplePacking.DataBase.HonestSignControls
{
    public class MarkingCodesControl : DevExpress.XtraEditors.XtraUserControl
    {

        /// <summary>
        /// Project whose DataSet holds both tables; set only by AttachProject.
        /// </summary>
        private Project m_project;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private GridControlEx gridControl;
        private GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colId;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colSourceFilePath;
        private DevExpress.XtraGrid.Columns.GridColumn colCount;
        private DevExpress.XtraGrid.Columns.GridColumn colLoadDateTime;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private BindingSource bindingSource;
        private Common.DataBase.SpDataSet spDataSet;
        private OpenFileDialog openFileDialog;
        private BarManager barManager;
        private Bar bar2;
        private BarButtonItem barButtonItem_LoadFromPDF;
        private BarButtonItem barButtonItem_Update;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.XtraOpenFileDialog xtraOpenFileDialog;
        private DevExpress.XtraEditors.XtraFolderBrowserDialog xtraFolderBrowserDialog;
        private BarButtonItem barButtonItem_LoadFromCSV;
        private PopupMenu popupMenu;
        private BarButtonItem barButtonItem_LoadFromDir;
        private RepositoryItemTextEdit repositoryItemTextEdit_UpdateFailed;
        private RepositoryItemTextEdit repositoryItemTextEdit_UpdateSuccess;
        private ToolTipController toolTipController;
        private BarButtonItem barButtonItem_RemoveSource;


        /// <summary>
        /// Result of the last Update run, keyed by grid row handle. It is cleared at the start of
        /// each run and read by the cell-editor and tooltip handlers. Row handles are positions in
        /// the view, so the keys stay meaningful only while sorting and filtering are unchanged.
        /// </summary>
        private readonly Dictionary<int, UpdateDetails> m_updateStatus = new Dictionary<int, UpdateDetails>();


        /// <summary>
        /// Outcome of reloading one source. Fail and SourceNotFound share the failure icon and a
        /// tooltip, and Success shows the success icon.
        /// </summary>
        private enum UpdateStatus
        {
            /// <summary>
            /// Успешное обновление
            /// </summary>
            Success,

            /// <summary>
            /// Источник не найден
            /// </summary>
            SourceNotFound,

            /// <summary>
            /// Произошла ошибка при обновлении
            /// </summary>
            Fail
        }

        /// <summary>
        /// Status plus the text shown in the tooltip. Message is set only for the two failure
        /// statuses.
        /// </summary>
        private class UpdateDetails
        {
            /// <summary>
            /// Статус обновления
            /// </summary>
            public UpdateStatus Status { get; set; }
            /// <summary>
            /// Сообщение
            /// </summary>
            public string Message { get; set; }
        }



        /// <summary>
        /// Builds the designer layout only. The grid stays bound to the empty designer DataSet
        /// until AttachProject supplies the project's.
        /// </summary>
        public MarkingCodesControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Rebinds the grid to the project's DataSet. The binding source keeps the DataMember
        /// "HonestSigns" set in InitializeComponent, so the grid shows that table.
        /// </summary>
        public void AttachProject(Project project)
        {
            m_project = project;
            bindingSource.DataSource = m_project.DataSet;
        }



        /// <summary>
        /// Adds one HonestSigns row for the source, then one HonestSignCodes row per identifier.
        /// Each missing table is created on demand. The identifier sequence is enumerated twice,
        /// once for Count and once for the codes, so it must yield the same items both times.
        /// </summary>
        private void InsertIdentifiers(IEnumerable<string> identifiers, string source)
        {
            var dataTable = m_project.DataSet.Tables["HonestSigns"];
            if (dataTable == null)
            {
                dataTable = Helpers.CreateHonestSignTable(m_project);
            }

            var row = dataTable.NewRow();
            // For example, a source of C:\codes\batch1.pdf is stored whole as SourceFilePath, and
            // its Name is "batch1".
            row[nameof(Table.HonestSigns.Name)] = Path.GetFileNameWithoutExtension(source);
            row[nameof(Table.HonestSigns.SourceFilePath)] = source;
            row[nameof(Table.HonestSigns.Count)] = identifiers.ToList().Count;
            row[nameof(Table.HonestSigns.LoadDateTime)] = DateTime.Now;

            dataTable.Rows.Add(row);

            if (!m_project.DataSet.Tables.Contains(nameof(DataBase.Table.HonestSignCodes)))
            {
                Helpers.CreateHonestSignCodesTable(m_project);
            }
            var honestSignCodesTable = m_project.DataSet.Tables[nameof(DataBase.Table.HonestSignCodes)];
            identifiers.ToList().ForEach(x =>
            {
                var idRow = honestSignCodesTable.NewRow();
                // Id is not assigned above. It is read from the row after Rows.Add, so each code
                // gets whatever Id the table holds for the new parent row at that point.
                idRow[nameof(Table.HonestSignCodes.HonestSignId)] = row[nameof(Table.HonestSigns.Id)];
                idRow[nameof(Table.HonestSignCodes.Code)] = x;
                honestSignCodesTable.Rows.Add(idRow);
            });
        }


        /// <summary>
        /// Returns a lazy sequence that yields each identifier as is. The PDF, directory and CSV
        /// import paths all pass their identifiers through here.
        /// </summary>
        private IEnumerable<string> FixIdentifiers(IEnumerable<string> identifiers)
        {
            return identifiers.Select(x =>
            {
                return x;
            });
        }


        /// <summary>
        /// Creates a source from one PDF file. The control is disabled and shows the wait cursor
        /// while the file is read asynchronously. The finally block restores the control after
        /// success or after an error has been shown.
        /// </summary>
        private async void barButtonItem_LoadFromPDFFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Both letter cases are listed so that upper-case extensions also match the filter.
            xtraOpenFileDialog.Filter = "PDF файлы с кодами ЧЗ (*.pdf;*.PDF)|*.pdf;*.PDF";

            if (xtraOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                UseWaitCursor = true;
                Enabled = false;

                try
                {
                    InsertIdentifiers(FixIdentifiers(await CRPTReader.ReadIdentifiersAsync(xtraOpenFileDialog.FileName)), xtraOpenFileDialog.FileName);
                    return;
                }
                catch (Exception ex)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Честный знак", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    UseWaitCursor = false;
                    Enabled = true;
                    Invalidate();
                }

            }
        }

        /// <summary>
        /// Creates a source from a text file. Each line, including a blank one, becomes one code.
        /// </summary>
        private async void barButtonItem_LoadFromCSV_ItemClick(object sender, ItemClickEventArgs e)
        {
            xtraOpenFileDialog.Filter = "CSV файлы с кодами ЧЗ (*.csv;*.CSV)|*.csv;*.CSV|Текстовые файлы с кодами ЧЗ (*.txt)|*.txt";
            if (xtraOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                const string errorMessage = "Расширение файла должно быть CSV или TXT";

                // The extension is lowercased first, so ".CSV" and ".Txt" are accepted too. Files
                // picked with another extension despite the filter are rejected before any table
                // is touched.
                string extension = Path.GetExtension(xtraOpenFileDialog.FileName).ToLower();
                if (extension != ".csv" && extension != ".txt")
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, errorMessage, "Честный знак", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                UseWaitCursor = true;
                Enabled = false;

                try
                {
                    // The file is read on the thread pool so the UI thread stays free. The await
                    // returns to the UI thread before the tables are changed.
                    InsertIdentifiers(FixIdentifiers(await Task.Run(() => File.ReadAllLines(xtraOpenFileDialog.FileName))), xtraOpenFileDialog.FileName);
                    return;
                }
                catch (Exception ex)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "SimplePacking", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    UseWaitCursor = false;
                    Enabled = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Replaces all codes of source id with the given identifiers, then refreshes that source's
        /// Count and LoadDateTime. The filters are built from an int, so no quoting is needed.
        /// </summary>
        private void Update(IEnumerable<string> identifiers, int id)
        {
            var honestSignCodes = m_project.DataSet.Tables[nameof(DataBase.Table.HonestSignCodes)];
            foreach (var oldRow in honestSignCodes.Select($"{nameof(Table.HonestSignCodes.HonestSignId)} = {id}"))
            {
                // Rows.Remove takes each row out of the table entirely instead of marking it
                // deleted.
                honestSignCodes.Rows.Remove(oldRow);
            }
            // AcceptChanges marks every row still in the table as unchanged, including rows added
            // by earlier imports. The rows added below stay in the Added state.
            honestSignCodes.AcceptChanges();
            foreach (var code in identifiers)
            {
                var newRow = honestSignCodes.NewRow();
                newRow[nameof(Table.HonestSignCodes.HonestSignId)] = id;
                newRow[nameof(Table.HonestSignCodes.Code)] = code;
                honestSignCodes.Rows.Add(newRow);
            }

            var honestSigns = m_project.DataSet.Tables[nameof(DataBase.Table.HonestSigns)];
            var rows = honestSigns.Select($"{nameof(Table.HonestSigns.Id)} = {id}");
            // Count and LoadDateTime are updated only when exactly one source row has this id.
            // Otherwise only the codes are replaced.
            if (rows.Length == 1)
            {
                var row = rows[0];
                row[nameof(Table.HonestSigns.Count)] = identifiers.ToList().Count;
                row[nameof(Table.HonestSigns.LoadDateTime)] = DateTime.Now;
                honestSigns.AcceptChanges();
            }
        }



        private async Task UpdateFromPDFAsync(string filePath, int id)
        {
            IEnumerable<string> identifiers = await CRPTReader.ReadIdentifiersAsync(filePath);

            Update(FixIdentifiers(identifiers), id);
        }


        /// <summary>
        /// Collects codes from every PDF in the directory and keeps each code once. For example,
        /// files yielding [A, B] and [B, C] give A, B, C.
        /// </summary>
        private async Task UpdateFromDirectoryPDFAsync(string directory, int id)
        {
            var filePathes = Directory.EnumerateFiles(directory, "*.pdf").Concat(Directory.EnumerateFiles(directory, "*.PDF")).ToArray();

            var identifiers = new List<string>();
            foreach (var filePath in filePathes)
            {
                IEnumerable<string> fileIdentifiers = await CRPTReader.ReadIdentifiersAsync(filePath);
                identifiers.AddRange(FixIdentifiers(fileIdentifiers));
            }

            Update(identifiers.Distinct(), id);
        }


        /// <summary>
        /// Each line of the file replaces the codes unchanged, blank lines included.
        /// </summary>
        private void UpdateFromCSV(string filePath, int id)
        {
            var identifiers = File.ReadAllLines(filePath);
            Update(identifiers, id);
        }


        /// <summary>
        /// Reloads one selected source and always records a status for its row handle. A directory
        /// path is read as a folder of PDFs. A file path is dispatched by extension. A missing path
        /// gives SourceNotFound, and any exception, such as a failed cast of a DBNull Id, gives
        /// Fail.
        /// </summary>
        private async Task UpdateSourceAsync(int rowHandle)
        {
            try
            {
                var row = gridView.GetDataRow(rowHandle);
                string source = (string)row[nameof(DataBase.Table.HonestSigns.SourceFilePath)];

                // The directory check comes first, so a path that exists as a directory never
                // reaches the extension switch.
                bool isDirectory = Directory.Exists(source);
                if (isDirectory || File.Exists(source))
                {
                    int id = (int)row[nameof(DataBase.Table.HonestSigns.Id)];

                    if (isDirectory)
                    {
                        await UpdateFromDirectoryPDFAsync(source, id);
                        m_updateStatus.Add(rowHandle, new UpdateDetails { Status = UpdateStatus.Success });
                        return;
                    }
                    else
                    {
                        string extensions = Path.GetExtension(source).ToLower();
                        // Any other extension matches no case, leaves the codes untouched and is
                        // still recorded as Success below.
                        switch (extensions)
                        {
                            case ".pdf":
                                await UpdateFromPDFAsync(source, id);
                                break;
                            case ".csv":
                            case ".txt":
                                UpdateFromCSV(source, id);
                                break;
                        }
                        m_updateStatus.Add(rowHandle, new UpdateDetails { Status = UpdateStatus.Success });
                        return;
                    }
                }
                else
                {
                    m_updateStatus.Add(rowHandle, new UpdateDetails { Status = UpdateStatus.SourceNotFound, Message = "Источник данных не найден" });
                }
            }
            catch (Exception ex)
            {
                m_updateStatus.Add(rowHandle, new UpdateDetails { Status = UpdateStatus.Fail, Message = ex.Message });
            }
        }


        /// <summary>
        /// Reloads the selected sources one after another, so each source finishes before the next
        /// one starts. Clearing the statuses and invalidating first removes the icons of the
        /// previous run. RefreshData in finally makes the grid show the new counts and times and
        /// ask CustomRowCellEdit for the new icons.
        /// </summary>
        private async void barButtonItem_Update_ItemClick(object sender, ItemClickEventArgs e)
        {
            UseWaitCursor = true;
            Enabled = false;

            try
            {
                m_updateStatus.Clear();
                gridView.Invalidate();
                var rows = gridView.GetSelectedRows();
                foreach (var rowHandle in rows)
                {
                    await UpdateSourceAsync(rowHandle);
                }
                return;
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Честный знак", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                UseWaitCursor = false;
                Enabled = true;

                gridView.RefreshData();
                Invalidate();
            }
        }


        /// <summary>
        /// Deletes the codes of one source and then its grid row. Errors are shown and swallowed,
        /// so the caller detects failure by an unchanged row count.
        /// </summary>
        private void RemoveSource(int rowHandle)
        {
            try
            {
                var row = gridView.GetDataRow(rowHandle);
                int id = (int)row[nameof(Table.HonestSigns.Id)];

                var honestSignCodes = m_project.DataSet.Tables[nameof(DataBase.Table.HonestSignCodes)];
                // ToList takes a snapshot before removal, so the Rows collection is not changed
                // while it is still being enumerated.
                honestSignCodes.Rows.OfType<DataRow>().Where(x => (int)x[nameof(Table.HonestSignCodes.HonestSignId)] == id).ToList().ForEach(x =>
                {
                    honestSignCodes.Rows.Remove(x);
                });

                gridView.DeleteRow(rowHandle);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "SimplePacking", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates a source from every PDF in a chosen directory. The directory path itself becomes
        /// SourceFilePath, so a later Update sees an existing directory and rereads the whole
        /// folder.
        /// </summary>
        private async void barButtonItem_LoadFromDir_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (xtraFolderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // On Windows the separator is already a backslash, so this replacement changes nothing
            // there.
            string fixedPath = xtraFolderBrowserDialog.SelectedPath.Replace('\\', Path.DirectorySeparatorChar);


            string[] filePathes = Directory.EnumerateFiles(fixedPath, "*.pdf")
                .Concat(Directory.EnumerateFiles(fixedPath, "*.PDF"))
                .ToArray();

            // An empty folder is reported and no source row is created.
            if (filePathes.Length == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, "В указанной директории не найдено ни одного PDF файла.", "Файлы не найдены", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            UseWaitCursor = true;
            Enabled = false;

            try
            {
                List<string> identifiers = new List<string>();
                foreach (var filePath in filePathes)
                {
                    IEnumerable<string> fileIdentifiers = await CRPTReader.ReadIdentifiersAsync(filePath);
                    identifiers.AddRange(FixIdentifiers(fileIdentifiers));
                }



                InsertIdentifiers(identifiers.Distinct(), fixedPath);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Честный знак", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                UseWaitCursor = false;
                Enabled = true;
                Invalidate();
            }
        }


        /// <summary>
        /// Update and Remove both act on the selection, so they are enabled only while at least one
        /// row is selected.
        /// </summary>
        private void gridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            barButtonItem_Update.Enabled = gridView.SelectedRowsCount > 0;
            barButtonItem_RemoveSource.Enabled = gridView.SelectedRowsCount > 0;
        }

        /// <summary>
        /// Picks the editor for a load-time cell by the row's last update status. Each of the two
        /// editors carries its own icon. Rows with no recorded status get null, which falls back to
        /// the column's default editor with no icon.
        /// </summary>
        private void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == colLoadDateTime)
            {
                if (m_updateStatus.TryGetValue(e.RowHandle, out UpdateDetails updateDetails))
                {
                    if (updateDetails.Status == UpdateStatus.Fail || updateDetails.Status == UpdateStatus.SourceNotFound)
                    {
                        e.RepositoryItem = repositoryItemTextEdit_UpdateFailed;
                    }
                    else if (updateDetails.Status == UpdateStatus.Success)
                    {
                        e.RepositoryItem = repositoryItemTextEdit_UpdateSuccess;
                    }
                }
                else
                {
                    e.RepositoryItem = null;
                }
            }
        }

        /// <summary>
        /// Shows the failure message as a tooltip when the pointer rests on a load-time cell whose
        /// last update failed. Setting Object to the row handle makes the tooltip change when the
        /// pointer moves to another row.
        /// </summary>
        private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == gridControl)
            {
                var hitInfo = gridView.CalcHitInfo(e.ControlMousePosition);
                if (hitInfo.Column == colLoadDateTime)
                {
                    if (m_updateStatus.TryGetValue(hitInfo.RowHandle, out UpdateDetails updateDetails))
                    {
                        if (updateDetails.Status == UpdateStatus.Fail || updateDetails.Status == UpdateStatus.SourceNotFound)
                        {
                            e.Info = new ToolTipControlInfo { Object = hitInfo.RowHandle, Text = updateDetails.Message };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every selected source after confirmation. Each pass removes the first selected
        /// row and then reads the selection again, because deleting a row shifts the handles of the
        /// rows after it.
        /// </summary>
        private void barButtonItem_RemoveSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show("Удалить выбранные источники КМ?\nПосле удаления будет невозможно сформировать отчеты о нанесении и/или выбытии", "Честный знак", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return;
            }

            var rows = gridView.GetSelectedRows();

            while (rows.Length != 0)
            {
                int rowCount = gridView.RowCount;
                RemoveSource(rows[0]);
                // An unchanged row count means RemoveSource failed for this row. Unselecting it
                // ends the retries on that row, so the loop always terminates.
                if (gridView.RowCount == rowCount)
                {
                    gridView.UnselectRow(rows[0]);
                }
                rows = gridView.GetSelectedRows();
            }
        }

        /// <summary>
        /// The components container owns the binding source, tooltip controller, bar manager, popup
        /// menu and the two XtraEditors dialogs created with it, so disposing it releases them.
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
        /// Builds the layout: a grid bound to the HonestSigns member, five columns of which only
        /// Name is editable, and the two icon editors. It also builds the toolbar with the PDF
        /// button, whose drop-down holds the directory item, plus the CSV, Update and Remove
        /// buttons, and wires each event handler. Update starts disabled until a row is selected.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkingCodesControl));
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            gridControl = new GridControlEx();
            bindingSource = new BindingSource(components);
            spDataSet = new Common.DataBase.SpDataSet();
            gridView = new GridView();
            colId = new DevExpress.XtraGrid.Columns.GridColumn();
            colName = new DevExpress.XtraGrid.Columns.GridColumn();
            colSourceFilePath = new DevExpress.XtraGrid.Columns.GridColumn();
            colCount = new DevExpress.XtraGrid.Columns.GridColumn();
            colLoadDateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemTextEdit_UpdateFailed = new RepositoryItemTextEdit();
            repositoryItemTextEdit_UpdateSuccess = new RepositoryItemTextEdit();
            toolTipController = new ToolTipController(components);
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            openFileDialog = new OpenFileDialog();
            barManager = new BarManager(components);
            bar2 = new Bar();
            barButtonItem_LoadFromPDF = new BarButtonItem();
            popupMenu = new PopupMenu(components);
            barButtonItem_LoadFromDir = new BarButtonItem();
            barButtonItem_LoadFromCSV = new BarButtonItem();
            barButtonItem_Update = new BarButtonItem();
            barButtonItem_RemoveSource = new BarButtonItem();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            xtraOpenFileDialog = new DevExpress.XtraEditors.XtraOpenFileDialog(components);
            xtraFolderBrowserDialog = new DevExpress.XtraEditors.XtraFolderBrowserDialog(components);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spDataSet).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit_UpdateFailed).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit_UpdateSuccess).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(gridControl);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 46);
            layoutControl1.Margin = new Padding(6, 6, 6, 6);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(1804, 1023);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // gridControl
            // 
            gridControl.DataSource = bindingSource;
            gridControl.EmbeddedNavigator.Margin = new Padding(12, 12, 12, 12);
            gridControl.Location = new System.Drawing.Point(4, 4);
            gridControl.MainView = gridView;
            gridControl.Margin = new Padding(6, 6, 6, 6);
            gridControl.Name = "gridControl";
            gridControl.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit_UpdateFailed, repositoryItemTextEdit_UpdateSuccess });
            gridControl.Size = new System.Drawing.Size(1796, 1015);
            gridControl.TabIndex = 6;
            gridControl.ToolTipController = toolTipController;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            // 
            // bindingSource
            // 
            bindingSource.DataMember = "HonestSigns";
            bindingSource.DataSource = spDataSet;
            // 
            // spDataSet
            // 
            spDataSet.DataSetName = "SpDataSet";
            spDataSet.SchemaSerializationMode = SchemaSerializationMode.ExcludeSchema;
            // 
            // gridView
            // 
            gridView.ColumnPanelRowHeight = 62;
            gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colId, colName, colSourceFilePath, colCount, colLoadDateTime });
            gridView.DetailHeight = 546;
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.EditorShowMode = EditorShowMode.Click;
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsSelection.UseIndicatorForSelection = false;
            gridView.RowHeight = 62;
            gridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(gridView_CustomRowCellEdit);
            gridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(gridView_SelectionChanged);
            // 
            // colId
            // 
            colId.FieldName = "Id";
            colId.MinWidth = 34;
            colId.Name = "colId";
            colId.OptionsColumn.AllowEdit = false;
            colId.Visible = true;
            colId.VisibleIndex = 0;
            colId.Width = 128;
            // 
            // colName
            // 
            colName.FieldName = "Name";
            colName.MinWidth = 34;
            colName.Name = "colName";
            colName.Visible = true;
            colName.VisibleIndex = 1;
            colName.Width = 128;
            // 
            // colSourceFilePath
            // 
            colSourceFilePath.FieldName = "SourceFilePath";
            colSourceFilePath.MinWidth = 34;
            colSourceFilePath.Name = "colSourceFilePath";
            colSourceFilePath.OptionsColumn.AllowEdit = false;
            colSourceFilePath.Visible = true;
            colSourceFilePath.VisibleIndex = 2;
            colSourceFilePath.Width = 128;
            // 
            // colCount
            // 
            colCount.FieldName = "Count";
            colCount.MinWidth = 34;
            colCount.Name = "colCount";
            colCount.OptionsColumn.AllowEdit = false;
            colCount.Visible = true;
            colCount.VisibleIndex = 3;
            colCount.Width = 128;
            // 
            // colLoadDateTime
            // 
            colLoadDateTime.AppearanceCell.Options.UseImage = true;
            colLoadDateTime.DisplayFormat.FormatString = "dd.MM.yyyy HH:mm:ss";
            colLoadDateTime.DisplayFormat.FormatType = FormatType.DateTime;
            colLoadDateTime.FieldName = "LoadDateTime";
            colLoadDateTime.MinWidth = 34;
            colLoadDateTime.Name = "colLoadDateTime";
            colLoadDateTime.OptionsColumn.AllowEdit = false;
            colLoadDateTime.Visible = true;
            colLoadDateTime.VisibleIndex = 4;
            colLoadDateTime.Width = 128;
            // 
            // repositoryItemTextEdit_UpdateFailed
            // 
            repositoryItemTextEdit_UpdateFailed.AutoHeight = false;
            repositoryItemTextEdit_UpdateFailed.ContextImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("repositoryItemTextEdit_UpdateFailed.ContextImageOptions.SvgImage");
            repositoryItemTextEdit_UpdateFailed.Name = "repositoryItemTextEdit_UpdateFailed";
            // 
            // repositoryItemTextEdit_UpdateSuccess
            // 
            repositoryItemTextEdit_UpdateSuccess.AutoHeight = false;
            repositoryItemTextEdit_UpdateSuccess.ContextImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("repositoryItemTextEdit_UpdateSuccess.ContextImageOptions.SvgImage");
            repositoryItemTextEdit_UpdateSuccess.Name = "repositoryItemTextEdit_UpdateSuccess";
            // 
            // toolTipController
            // 
            toolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(toolTipController_GetActiveObjectInfo);
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem2 });
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new System.Drawing.Size(1804, 1023);
            Root.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = gridControl;
            layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(1804, 1023);
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // openFileDialog
            // 
            openFileDialog.Filter = "PDF files (*.pdf)|*.pdf|CSV files (*.csv)|*.csv";
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.Bars.AddRange(new Bar[] { bar2 });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.Form = this;
            barManager.Items.AddRange(new BarItem[] { barButtonItem_LoadFromPDF, barButtonItem_Update, barButtonItem_LoadFromCSV, barButtonItem_LoadFromDir, barButtonItem_RemoveSource });
            barManager.MainMenu = bar2;
            barManager.MaxItemId = 9;
            // 
            // bar2
            // 
            bar2.BarName = "Main menu";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonItem_LoadFromPDF),
                new LinkPersistInfo(barButtonItem_LoadFromCSV),
                new LinkPersistInfo(barButtonItem_Update, true),
                new LinkPersistInfo(barButtonItem_RemoveSource, true) });
            bar2.OptionsBar.AllowQuickCustomization = false;
            bar2.OptionsBar.DrawDragBorder = false;
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            bar2.Text = "Main menu";
            // 
            // barButtonItem_LoadFromPDF
            // 
            barButtonItem_LoadFromPDF.ButtonStyle = BarButtonStyle.DropDown;
            barButtonItem_LoadFromPDF.Caption = "Создать источник КМ из PDF";
            barButtonItem_LoadFromPDF.DropDownControl = popupMenu;
            barButtonItem_LoadFromPDF.Id = 0;
            barButtonItem_LoadFromPDF.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem_LoadFromPDF.ImageOptions.SvgImage");
            barButtonItem_LoadFromPDF.Name = "barButtonItem_LoadFromPDF";
            barButtonItem_LoadFromPDF.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barButtonItem_LoadFromPDF.ItemClick += new ItemClickEventHandler(barButtonItem_LoadFromPDFFile_ItemClick);
            // 
            // popupMenu
            // 
            popupMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(barButtonItem_LoadFromDir) });
            popupMenu.Manager = barManager;
            popupMenu.Name = "popupMenu";
            // 
            // barButtonItem_LoadFromDir
            // 
            barButtonItem_LoadFromDir.Caption = "Создать источник КМ из директории";
            barButtonItem_LoadFromDir.Id = 7;
            barButtonItem_LoadFromDir.Name = "barButtonItem_LoadFromDir";
            barButtonItem_LoadFromDir.ItemClick += new ItemClickEventHandler(barButtonItem_LoadFromDir_ItemClick);
            // 
            // barButtonItem_LoadFromCSV
            // 
            barButtonItem_LoadFromCSV.Caption = "Создать источник КМ из CSV/TXT";
            barButtonItem_LoadFromCSV.Id = 3;
            barButtonItem_LoadFromCSV.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem_LoadFromCSV.ImageOptions.SvgImage");
            barButtonItem_LoadFromCSV.Name = "barButtonItem_LoadFromCSV";
            barButtonItem_LoadFromCSV.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barButtonItem_LoadFromCSV.ItemClick += new ItemClickEventHandler(barButtonItem_LoadFromCSV_ItemClick);
            // 
            // barButtonItem_Update
            // 
            barButtonItem_Update.Caption = "Обновить КМ из источника";
            barButtonItem_Update.Enabled = false;
            barButtonItem_Update.Id = 1;
            barButtonItem_Update.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem_Update.ImageOptions.SvgImage");
            barButtonItem_Update.Name = "barButtonItem_Update";
            barButtonItem_Update.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barButtonItem_Update.ItemClick += new ItemClickEventHandler(barButtonItem_Update_ItemClick);
            // 
            // barButtonItem_RemoveSource
            // 
            barButtonItem_RemoveSource.Caption = "Удалить источник КМ";
            barButtonItem_RemoveSource.Id = 8;
            barButtonItem_RemoveSource.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem_RemoveSource.ImageOptions.SvgImage");
            barButtonItem_RemoveSource.Name = "barButtonItem_RemoveSource";
            barButtonItem_RemoveSource.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barButtonItem_RemoveSource.ItemClick += new ItemClickEventHandler(barButtonItem_RemoveSource_ItemClick);
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager;
            barDockControlTop.Margin = new Padding(6, 6, 6, 6);
            barDockControlTop.Size = new System.Drawing.Size(1804, 46);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 1069);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Margin = new Padding(6, 6, 6, 6);
            barDockControlBottom.Size = new System.Drawing.Size(1804, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 46);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Margin = new Padding(6, 6, 6, 6);
            barDockControlLeft.Size = new System.Drawing.Size(0, 1023);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(1804, 46);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Margin = new Padding(6, 6, 6, 6);
            barDockControlRight.Size = new System.Drawing.Size(0, 1023);
            // 
            // xtraFolderBrowserDialog
            // 
            xtraFolderBrowserDialog.Title = "Выберите директорию с файлами PDF";
            // 
            // MarkingCodesControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(12f, 25f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Margin = new Padding(6, 6, 6, 6);
            Name = "MarkingCodesControl";
            Size = new System.Drawing.Size(1804, 1069);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)spDataSet).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit_UpdateFailed).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit_UpdateSuccess).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
