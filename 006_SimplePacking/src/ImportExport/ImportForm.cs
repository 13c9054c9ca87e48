/*
 * Lets the user link cell ranges of a loaded spreadsheet, CSV or text file to columns of the
 * current project's tables, then copies those cells into the project's DataSet. An XML file skips
 * the mapping and is imported at once by the XML importer. Links are built by hand from a sheet
 * selection or automatically from first-row headers, held as ListBoxItem objects in the
 * connections list, and saved to a per-project XML settings file. That file is read back the next
 * time a document opens. On import, each linked table gets a temporary DataTable whose rows are
 * matched to project rows by their Identifier column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using Common;
using SimplePacking.Exceptions;
using SimplePacking.ExternalDataExchange.Import.Xml;
using CellRange = DevExpress.Spreadsheet.CellRange;

namespace SimplePacking.ImportExport
{
    public partial class ImportForm : XtraForm
    {
        /// <summary>
        /// Path of the data file being imported; its extension picks the loader in ImportForm_Load.
        /// </summary>
        private readonly string m_fileName;
        /// <summary>
        /// Project whose DataSet supplies the selectable fields and receives the imported rows.
        /// </summary>
        private readonly Project m_currentProject;
        /// <summary>
        /// Settings folder under the roaming application data directory. The trailing backslash
        /// lets GetImportSettingsFileName append a file name by plain concatenation.
        /// </summary>
        private readonly string m_settingsFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                                  "SimplePacking") + @"\configs\";

        /// <summary>
        /// One entry of the project-field combo box, naming a table column by its table and column
        /// names plus the caption shown to the user.
        /// </summary>
        internal class ComboBoxItem
        {
            public string Caption { get; set; }

            public string TableName { get; set; }

            public string ColumnName { get; set; }

            /// <summary>
            /// Maps the five known table names to a display prefix ending in " - ". Any other name
            /// yields an empty prefix, so only the caption is shown.
            /// </summary>
            private string GetTableCaption(string tableName) {
                switch (tableName)
                {
                    case "Operators":
                        return "Операторы - ";
                    case "Products":
                        return "Номенклатура - ";
                    case "ProductTypes":
                        return "ТипыНоменклатуры - ";
                    case "Containers":
                        return "Тара - ";
                    case "Logs":
                        return "Журнал маркировки - ";
                    default:
                        return string.Empty;
                }
            }

            /// <summary>
            /// Display text is prefix plus caption. For example, table "Containers" with caption
            /// "Name" gives "Тара - Name".
            /// </summary>
            public override string ToString()
            {
                var sb = new StringBuilder();
                sb.Append(GetTableCaption(TableName));
                sb.Append(Caption);
                return sb.ToString();
            }
        }
        
        /// <summary>
        /// Entry of the table combo box used by auto-mapping. It carries only the table name.
        /// </summary>
        internal class ProjectTablesComboBoxItem
        {
            public string TableName { get; private set; }

            public ProjectTablesComboBoxItem(string tableName)
            {
                TableName = tableName;
            }

            /// <summary>
            /// Returns a display name for the five known tables and an empty string for any other.
            /// ImportForm_Load relies on that empty string to leave unknown tables out of the list.
            /// </summary>
            public override string ToString() {
                switch (TableName)
                {
                    case "Operators":
                        return "Операторы";
                    case "Products":
                        return "Номенклатура";
                    case "ProductTypes":
                        return "ТипыНоменклатуры";
                    case "Containers":
                        return "Тара";
                    case "Logs":
                        return "Журнал маркировки";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// One link between a project column and a sheet range. It is public so XmlSerializer can
        /// write and read a list of these as the saved import settings.
        /// </summary>
        public class ListBoxItem
        {
            public string TableName { get; set; }
            
            public string ColumnName { get; set; }

            public string ColumnCaption { get; set; }

            /// <summary>
            /// The live range is left out of the XML. Only TextRange is saved, and
            /// LoadImportSettingsFile rebuilds Value from it against the loaded worksheet.
            /// </summary>
            [XmlIgnore]
            public CellRange Value { get; set; }

            /// <summary>
            /// Sheet reference in the "Sheet!A2:A10" form produced by MakeTextRange, usable as a
            /// worksheet indexer argument.
            /// </summary>
            public string TextRange { get; set; }
            
            /// <summary>
            /// Unlike ComboBoxItem, this list has no entry for "Logs", so ToString falls back to
            /// the raw table name for that table and any unknown one.
            /// </summary>
            private string GetTableCaption(string tableName) {
                switch (tableName)
                {
                    case "Operators":
                        return "Операторы";
                    case "Products":
                        return "Номенклатура";
                    case "ProductTypes":
                        return "ТипыНоменклатуры";
                    case "Containers":
                        return "Тара";
                    default:
                        return string.Empty;
                }
            }

            /// <summary>
            /// Builds "table/column &lt;- range" for the connections list, using the column caption
            /// when it is not blank and the column name otherwise. The range's own text has its
            /// words replaced with Russian ones.
            /// </summary>
            public override string ToString()
            {
                var sb = new StringBuilder();
                sb.Append(string.IsNullOrWhiteSpace(GetTableCaption(TableName)) ? TableName : GetTableCaption(TableName));
                sb.Append("/");
                sb.Append(string.IsNullOrWhiteSpace(ColumnCaption) ? ColumnName : ColumnCaption);
                sb.Append(" <- ");
                var range = Value.ToString().Replace("Range", "Диапазон");
                range = range.Replace("worksheet", "Рабочий лист");
                sb.Append(range);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Requires a non-empty file name and a non-null project, throwing ArgumentNullException
        /// otherwise. The settings directory is created here, a no-op when it already exists, so
        /// later saves can open files in it directly.
        /// </summary>
        public ImportForm(string fileName, Project currentProject) {
            if (string.IsNullOrEmpty(fileName)) {
                throw new ArgumentNullException("fileName");
            }

            m_currentProject = currentProject ?? throw new ArgumentNullException("currentProject");
            m_fileName = fileName;
            Directory.CreateDirectory(m_settingsFilePath);
            InitializeComponent();
        }

        #region Misc

        /// <summary>
        /// Enables single delete only when the list has items and one of them is selected.
        /// </summary>
        private void DeleteButtonStatusEdit() {
            simpleButton_Delete.Enabled = listBoxControl_Connections.ItemCount > 0 && !(listBoxControl_Connections.SelectedIndex == -1);
        }
        
        /// <summary>
        /// Delete-all and import share one rule: both are enabled only while at least one link
        /// exists.
        /// </summary>
        private void DeleteAllAndImportButtonStatusEdit() {
            simpleButtonDeleteAll.Enabled = listBoxControl_Connections.ItemCount > 0;
            simpleButton_Import.Enabled = simpleButtonDeleteAll.Enabled;
        }

        /// <summary>
        /// Called after any change to the list or its selection so the three buttons follow the
        /// current state.
        /// </summary>
        private void RefreshButtonsStatus()
        {
            DeleteButtonStatusEdit();
            DeleteAllAndImportButtonStatusEdit();
        }

        #endregion

        #region Load data file
        
        /// <summary>
        /// Fills both combo boxes from the project before loading the file, so fields are
        /// selectable as soon as the sheet appears.
        /// </summary>
        private void ImportForm_Load(object sender, EventArgs e) {

            //Заполним выпадающий список доступных полей для текущего проекта
            foreach (DataTable dt in m_currentProject.DataSet.Tables) {
                // Each column with a non-blank caption, other than Id, becomes a selectable target
                // field.
                foreach (DataColumn dc in m_currentProject.DataSet.Tables[dt.TableName].Columns) {
                    //Скроем поля без заголовка
                    if (string.IsNullOrWhiteSpace(dc.Caption)) {
                        continue;
                    }

                    //Id поля исключим из списка
                    if (dc.ColumnName == "Id") {
                        continue;
                    }

                    var cbi = new ComboBoxItem {
                        TableName = dt.TableName, 
                        ColumnName = dc.ColumnName, 
                        Caption = dc.Caption
                    };
                    comboBoxEdit_SPProjectColumns.Properties.Items.Add(cbi);
                }

                // The table list gets only tables whose display name is non-empty, i.e. the five
                // known names.
                var ptcbi = new ProjectTablesComboBoxItem(dt.TableName);
                if (!string.IsNullOrEmpty(ptcbi.ToString())) {
                    comboBoxEdit_ProjectTables.Properties.Items.Add(ptcbi);
                }

            }
            
            //
            // by default select first node
            //
            if (comboBoxEdit_SPProjectColumns.Properties.Items.Count != 0) {
                // Preselects the first field so Connect has a target without the user opening the
                // list.
                comboBoxEdit_SPProjectColumns.SelectedIndex = 0;
            }

            //Загрузим файл
            switch (Path.GetExtension(m_fileName)) {
                case ".xls":
                    LoadDocument(DocumentFormat.Xls);
                    break;
                case ".xlsx":
                    LoadDocument(DocumentFormat.Xlsx);
                    break;
                case ".csv":
                    LoadDocument(DocumentFormat.Csv);
                    break;
                case ".txt":
                    LoadDocument(DocumentFormat.Text);
                    break;
                case ".xml":
                    // XML needs no column mapping: LoadXMLDocument imports everything and closes
                    // the form.
                    LoadXMLDocument();
                    break;
            }

            RefreshButtonsStatus();
        }

        /// <summary>
        /// Обработка XML
        /// </summary>
        private void LoadXMLDocument()
        {
            // Reads the XML root, hands it with the project to XmlDataImporter, and closes the
            // form only if ImportAllData returns without throwing.
            try
            {
                var xml = new XmlDataFileReader();
                var root = xml.GetXmlRoot(m_fileName);
                var xmlImporter = new XmlDataImporter(m_currentProject, root);
                xmlImporter.ImportAllData();
                this.Close();
            }
            catch (ImportXmlException ex) {
                // An ImportXmlException shows its own message; any other exception shows a generic
                // XML import error. Both are printed first and leave the form open.
                ex.Print();
                MessageBox.Show(this,ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex) {
                ex.Print();
                MessageBox.Show(this, "Ошибка импорта XML", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
#region DevExpress.Spreadsheet

        /// <summary>
        /// Обработка EXCEL,TXT,CSV документов
        /// </summary>
        /// <param name="documentFormat"></param>
        private void LoadDocument(DocumentFormat documentFormat) {

            // The saved links are loaded only after the document, because their ranges are
            // resolved against the active worksheet of the loaded file. An
            // InvalidOperationException is ignored without a message; any other error is shown to
            // the user.
            try {
                spreadsheetControl1.LoadDocument(m_fileName, documentFormat);
                LoadImportSettingsFile();
            } catch (InvalidOperationException) {
            } catch (Exception ex) {
                MessageBox.Show(this,ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Runs on each click in the sheet and records the clicked selection as the candidate
        /// source range for the next Connect.
        /// </summary>
        private void spreadsheetControl1_Click(object sender, EventArgs e)
        {

            var ssc = sender as DevExpress.XtraSpreadsheet.SpreadsheetControl;
            if (ssc == null) {
                return;
            }
            
            CellRange selectedRange = ssc.Selection;

            //Если выделенный диапазон за грани worksheet, то вернем текущий регион 
            CellRange usedRange = ssc.ActiveWorksheet.GetUsedRange();
            // Clipping to the used range keeps a whole-column selection to the rows that hold
            // data. For example, selecting column B when data fills A1:D20 gives B1:B20.
            CellRange resultRange = selectedRange.Intersect(usedRange);

            string sresultRange = string.Empty;
            // When the selection lies outside the data, the intersection is null. The text then
            // shows the surrounding region with an out-of-area marker, while the Tag stays null so
            // Connect refuses the link.
            if (resultRange != null) {
                sresultRange = resultRange.ToString();
            } else {
                sresultRange = selectedRange.CurrentRegion.ToString();
                sresultRange += " [ВНЕ РАБОЧЕЙ ОБЛАСТИ]";
            }

            sresultRange = sresultRange.Replace("Range", "Диапазон");
            sresultRange = sresultRange.Replace("worksheet", "Рабочий лист");

            textEdit_SelectedColumn.Text = sresultRange;

            //Свяжем реальный диапазон с текстовым представлением диапазона
            textEdit_SelectedColumn.Tag = resultRange;
        }

        /// <summary>
        /// One settings file per project file name. Every data file imported into the same project
        /// shares it, e.g. project "Line1.spp" uses "Line1_import_settings.xml".
        /// </summary>
        private string GetImportSettingsFileName() {
            return m_settingsFilePath + Path.GetFileNameWithoutExtension(m_currentProject.FileName) + "_import_settings.xml";
        }
        
        /// <summary>
        /// Restores saved links by deserializing the list and turning each TextRange back into a
        /// live CellRange on the active worksheet. A missing file or a null result adds nothing.
        /// Any exception is swallowed, keeping whatever items were added before it.
        /// </summary>
        private void LoadImportSettingsFile()
        {
            try {
                var fileName = GetImportSettingsFileName();
                if (!File.Exists(fileName)) {
                    return;
                }

                List<ListBoxItem> listBoxItems = null;
                using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                    using (var sw = new StreamReader(fs)) {
                        var settings = new XmlSerializer(typeof(List<ListBoxItem>));
                        listBoxItems = (List<ListBoxItem>)settings.Deserialize(sw);
                    }
                }

                if (listBoxItems == null) {
                    return;
                }

                listBoxItems.ForEach(lbi => {
                    lbi.Value = (CellRange)spreadsheetControl1.ActiveWorksheet[lbi.TextRange];
                    listBoxControl_Connections.Items.Add(lbi);
                });
            } 
            catch (Exception) {
            }
        }

        /// <summary>
        /// FileMode.Create replaces any earlier settings file, so the saved list always equals the
        /// current connections list.
        /// </summary>
        private void SaveImportSettingsFile(List<ListBoxItem> listBoxItems)
        {
            using (var fs = new FileStream(GetImportSettingsFileName(), FileMode.Create, FileAccess.Write)) {
                using (var sw = new StreamWriter(fs, Encoding.UTF8)) {
                    var settings = new XmlSerializer(typeof(List<ListBoxItem>));
                    settings.Serialize(sw, listBoxItems);    
                }
            }
        }

        /// <summary>
        /// Turns a range's text into a "Sheet!Range" reference by splitting at the comma and
        /// stripping the labels and quotes. For input of the form Range: "A2:A10",
        /// worksheet:"Sheet1", arr[0] yields A2:A10, arr[1] yields Sheet1, and the result is
        /// Sheet1!A2:A10.
        /// </summary>
        private string MakeTextRange(CellRange range)
        {
            var arr = range.ToString().Split(',');
            var columnCaption = arr[0].Replace("Range: \"", string.Empty);
            columnCaption = columnCaption.Replace("\"", string.Empty);
		    
            return arr[1].Replace(" worksheet:\"", string.Empty).Replace("\"",string.Empty) + "!"+ columnCaption;
        }

        /// <summary>
        /// Saves the links before updating data. A failure while saving shows the message and skips
        /// the update entirely.
        /// </summary>
        private void Import() {

            try {
                var listBoxItems = listBoxControl_Connections.Items.OfType<ListBoxItem>().ToList();

                SaveImportSettingsFile(listBoxItems);

                // Collects distinct table names in order of first appearance, so each table is
                // updated once with all of its links.
                var tmpList = new List<string>();
                listBoxItems.ForEach(x => {
                    if (!tmpList.Contains(x.TableName)) {
                        tmpList.Add(x.TableName);
                    }
                });

                tmpList.ForEach(x => {
                    UpdateData(listBoxItems, x);
                });
            }
            catch (Exception ex) {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a temporary DataTable with one column per link of this table, copying the project
        /// column's settings. It fills that table from the sheet cells, then merges it into the
        /// project table. The import table needs a linked Identifier column, since each row reads
        /// that column by name.
        /// </summary>
        private void UpdateData(List<ListBoxItem> listBoxItems, string tableName) {
            DataTable projectTable = m_currentProject.DataSet.Tables[tableName];
            var tableItems = listBoxItems.Where(lbi => lbi.TableName == tableName).ToList();
            
            //
            //Сформируем таблицу из данных импорта
            //
            using (var dataTable = new DataTable()) {
                // Columns are added in the same order as tableItems, so column index j in the fill
                // loop below matches link j.
                listBoxItems.Where (lbi => lbi.TableName == tableName).ToList().ForEach(lbi => {
                    using (var dataColumn = new DataColumn(lbi.ColumnName)) {
                        dataColumn.DataType = projectTable.Columns[lbi.ColumnName].DataType;
                        dataColumn.DefaultValue = projectTable.Columns[lbi.ColumnName].DefaultValue;
                        dataColumn.Unique = projectTable.Columns[lbi.ColumnName].Unique;
                        dataColumn.AllowDBNull = projectTable.Columns[lbi.ColumnName].AllowDBNull;
                        dataColumn.AutoIncrement = projectTable.Columns[lbi.ColumnName].AutoIncrement;
                        dataColumn.AutoIncrementSeed = projectTable.Columns[lbi.ColumnName].AutoIncrementSeed;
                        dataColumn.AutoIncrementStep = projectTable.Columns[lbi.ColumnName].AutoIncrementStep;
                        dataColumn.Caption = projectTable.Columns[lbi.ColumnName].Caption;
                        dataColumn.MaxLength = projectTable.Columns[lbi.ColumnName].MaxLength;
                        dataColumn.Expression = projectTable.Columns[lbi.ColumnName].Expression;
                        dataColumn.ColumnMapping = projectTable.Columns[lbi.ColumnName].ColumnMapping;
                        dataColumn.DateTimeMode = projectTable.Columns[lbi.ColumnName].DateTimeMode;
                        dataColumn.Namespace = projectTable.Columns[lbi.ColumnName].Namespace;
                        dataColumn.Prefix = projectTable.Columns[lbi.ColumnName].Prefix;
                        dataColumn.ReadOnly = projectTable.Columns[lbi.ColumnName].ReadOnly;
                        dataColumn.Site = projectTable.Columns[lbi.ColumnName].Site;
                        dataTable.Columns.Add(dataColumn);
                    }
                });
                
                // The number of import rows is taken from the first link's range. A 9-row range
                // such as A2:A10 creates 9 empty rows, each starting with the column defaults.
                for (int i = 0; i < tableItems[0].Value.RowCount; i++) {
                    DataRow dr = dataTable.NewRow();
                    dataTable.Rows.Add(dr);
                }

                for (int j = 0; j < tableItems.Count; j++) {
                    ListBoxItem lbi = tableItems[j];
                    for (int i = 0; i < lbi.Value.RowCount; i++) {
                        // Cells are converted by the project column type. When TryParse fails, the
                        // default is stored: 0 for decimal and int, DateTime.MinValue for
                        // DateTime. Columns of any other type keep their default value.
                        if (projectTable.Columns[lbi.ColumnName].DataType == typeof(decimal)) {
                            decimal.TryParse(((CellRange)lbi.Value[i]).Value.ToString(), out var tmp);
                            dataTable.Rows[i][j] = tmp;
                        }

                        if (projectTable.Columns[lbi.ColumnName].DataType == typeof(int)) {
                            int.TryParse(((CellRange)lbi.Value[i]).Value.ToString(), out var tmp);
                            dataTable.Rows[i][j] = tmp;
                        }

                        if (projectTable.Columns[lbi.ColumnName].DataType == typeof(DateTime)) {
                            DateTime.TryParse(((CellRange)lbi.Value[i]).Value.ToString(), out var tmp);
                            dataTable.Rows[i][j] = tmp;
                        }

                        if (projectTable.Columns[lbi.ColumnName].DataType == typeof(string)) {
                            dataTable.Rows[i][j] = ((CellRange)lbi.Value[i]).Value.ToString();
                        }
                    }
                }

                //
                //Загрузим(обновим) данные из таблицы импорта в таблицу текущего проекта
                //
                foreach (DataRow dr in dataTable.Rows) {
                    // Rows with an empty Identifier are always added as new project rows.
                    // Otherwise every project row with the same Identifier gets the linked columns
                    // overwritten, and a new row is added only when none match.
                    var identifier = (string)dr["Identifier"];

                    if (string.IsNullOrEmpty(identifier)) {
                        //Добавляем запись
                        AddRow(dataTable, projectTable, dr);
                    }
                    else {
                        var rc = projectTable.AsEnumerable().Where(x => x.Field<string>("Identifier") == identifier).ToList();
                        if (rc.Count > 0) {
                            //обновляем из таблицы импорта запись в таблице проекта
                            foreach (DataRow drProject in rc) {
                                foreach (DataColumn dc in dataTable.Columns) {
                                    var o  = dr[dc.ColumnName];
                                    drProject[dc.ColumnName] = o;
                                }
                            }

                            continue;
                        }

                        //Добавляем запись
                        AddRow(dataTable, projectTable, dr);
                    }
                }

                //
                //Реализовано с учетом соответствия актуального состояния проекта файлу импорта
                if (checkEdit_DeleteRows.Checked)
                {
                    // With the delete option checked, each project row whose non-empty Identifier
                    // is absent from the import table is deleted. Rows with an empty Identifier
                    // are kept. The list is copied first so Delete does not alter the collection
                    // being iterated.
                    projectTable.Rows.OfType<DataRow>().ToList().ForEach(dr =>
                    {
                        var identifier = dr["Identifier"] as string;
                        if (string.IsNullOrEmpty(identifier)) {
                            return;
                        }

                        var rc = dataTable.AsEnumerable().Where(x => x.Field<string>("Identifier") == identifier).ToList();
                        if (rc.Count == 0) {
                            dr.Delete();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Copies only the columns present in the import table. Other columns of the new project
        /// row keep their defaults until the row is added.
        /// </summary>
        private void AddRow(DataTable sourceTable, DataTable targetTable, DataRow dataRow) {
            DataRow drProject = targetTable.NewRow();
            foreach (DataColumn dc in sourceTable.Columns) {
                var o = dataRow[dc.ColumnName];
                drProject[dc.ColumnName] = o;
            }
            targetTable.Rows.Add(drProject);
        }

        /// <summary>
        /// Связать выбранную ячейку источника с полем текущего проекта
        /// </summary>
        private void simpleButton_Connect_Click(object sender, EventArgs e)
        {
            // Checks run in order: a selection text, a target field, then a range inside the data,
            // since the Tag is null when the click fell outside the used range.
            if (string.IsNullOrWhiteSpace(textEdit_SelectedColumn.Text)) {
                MessageBox.Show(this, "Надо указать диапазон ячеек источника!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            if (comboBoxEdit_SPProjectColumns.SelectedItem == null) {
                MessageBox.Show(this, "Надо указать поле проекта приемника!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (textEdit_SelectedColumn.Tag == null) {
                MessageBox.Show(this, "Вы вышли за границы данных импортируемого файла.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
                        
            var cbi = (ComboBoxItem)comboBoxEdit_SPProjectColumns.SelectedItem;

            //
            //Поиск - есть ли уже текущее поле проекта в списке связей
            //
            var rc = listBoxControl_Connections.Items.OfType<ListBoxItem>()
                                                     .FirstOrDefault(x => x.TableName == cbi.TableName && x.ColumnName == cbi.ColumnName);
            // The Tag set by spreadsheetControl1_Click is the live range behind the text shown to
            // the user.
            var range = (CellRange)textEdit_SelectedColumn.Tag;

            //Если связь с таблицей+полем уже заведена, то просто переназначим связь
            if (rc != null) {
                // A field already linked is retargeted in place, so each table and column pair
                // appears at most once when links are made through this button.
                rc.Value = range;
                rc.TextRange = MakeTextRange(range);
            } else {
                listBoxControl_Connections.Items.Add(new ListBoxItem {
                                                                        ColumnName = cbi.ColumnName,
                                                                        ColumnCaption = cbi.Caption,
                                                                        TableName = cbi.TableName,
                                                                        Value = range,
                                                                        TextRange = MakeTextRange(range)
                                                                     });
            }
            RefreshButtonsStatus();
        }

        #endregion

        /// <summary>
        /// Очистить список сопоставлений
        /// </summary>
        private void simpleButtonDeleteAll_Click(object sender, EventArgs e)
        {
            // Removes every link. The saved settings file is unchanged until the next import
            // rewrites it.
            listBoxControl_Connections.Items.Clear();
        }

        /// <summary>
        /// Начать импорт
        /// </summary>
        private void simpleButton_Import_Click(object sender, EventArgs e)
        {

            // The form closes after Import even if it showed an error.
            Import();
            this.Close();
        }
        
        /// <summary>
        /// Удалить одну связь
        /// </summary>
        private void simpleButton_Delete_Click(object sender, EventArgs e)
        {
            // The removal changes the list selection, and that event refreshes the button states.
            if(listBoxControl_Connections.SelectedItem != null)
                listBoxControl_Connections.Items.Remove(listBoxControl_Connections.SelectedItem);
        }

        /// <summary>
        /// Keeps button states in step with the selection and item count.
        /// </summary>
        private void listBoxControl_Connections_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshButtonsStatus();
        }

        /// <summary>
        /// Сопоставление полей
        /// </summary>
        private void simpleButton_AutoMapping_Click(object sender, EventArgs e) {
            // Links columns of the selected project table by matching first-row header text
            // against field captions, ignoring case.
            if (comboBoxEdit_ProjectTables.SelectedItem == null) {
                MessageBox.Show(this, "Укажите таблицу для сопоставления полей", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var ptcbi = (ProjectTablesComboBoxItem)comboBoxEdit_ProjectTables.SelectedItem;
            // The column count comes from the region around the worksheet's cells; an empty sheet
            // or region stops the mapping.
            var colCount = spreadsheetControl1.ActiveWorksheet.Cells.CurrentRegion.ColumnCount;
            if (spreadsheetControl1.ActiveWorksheet.Cells.RowCount <= 0 || colCount <= 0) {
                return;
            }
            
            //у объединенных ячеек обрезает крайние - headerCell.GetReferenceA1()
            for (int i = 0; i < colCount; i++) {
                var headerCell = spreadsheetControl1.ActiveWorksheet.Rows[0][i];
                var value = headerCell.Value;

                // Only fields of the selected table are candidates. A header with no matching
                // caption is skipped.
                var matchingField = comboBoxEdit_SPProjectColumns.Properties.Items.OfType<ComboBoxItem>().FirstOrDefault(x => x.Caption.ToLower() == value.ToString().ToLower() && x.TableName == ptcbi.TableName);
                if (matchingField == null) {
                    continue;
                }

                //Извлечь символы перед цифрами в ref типа B1, то есть имя столбца
                var cellReference = headerCell.GetReferenceA1();
                var letter = string.Empty;
                int j;
                // Collects the leading letters of the header reference, e.g. "AB1" gives "AB".
                for (j = 0; char.IsLetter(cellReference[j]); j++) {
                    letter += cellReference[j].ToString();
                }

                // Data is taken from row 2 to the last row of the header cell's region. For a
                // header at C1 whose region has 11 rows, the range is C2:C11.
                var range1 = letter + "2";
                var range2 = $@"{letter}{headerCell.CurrentRegion.RowCount}";
                var range = spreadsheetControl1.ActiveWorksheet[range1 + ":" + range2];

                var lbi = new ListBoxItem() {
                    ColumnName = matchingField.ColumnName, 
                    ColumnCaption = matchingField.Caption,
                    TableName = matchingField.TableName, 
                    Value = (CellRange)range, 
                    TextRange = MakeTextRange((CellRange)range)
                };
                // Each match is added as a new item without checking for an existing link to the
                // same field, unlike Connect, which retargets an existing link.
                listBoxControl_Connections.Items.Add(lbi);
            }
        }
    }
        #endregion
}
