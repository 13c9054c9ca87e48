/*
 * Drives the editor's data screens end to end on the test thread. Each test builds a fresh
 * Project, attaches it to the control under test, clicks buttons and bar items through the nested
 * Ui helper, and then asserts on the project's DataSet tables or collections. Ui hosts the control
 * in a shown form and installs a queue-based synchronization context, so awaited continuations run
 * only while it pumps. It also answers modal message boxes and file dialogs from a queue on a
 * timer. Answers must be queued before the click that opens the dialog, and anything an
 * asynchronous handler produces is only asserted after Pump has returned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common;
using Common.Label;
using Common.Labels;
using SimplePacking.Adapters;
using SimplePacking.DataBase;
using SimplePacking.DataBase.HonestSignControls;
using SimplePacking.History;
using SimplePacking.ImportExport;
using SimplePacking.Utils;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>
    /// The editor's data screens: marking codes, variables and counters, import and project validation, driven
    /// through their own controls as the main window shows them.
    /// </summary>
    public class EditorDataTests : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique to each instance, and xUnit creates one instance per
        /// test, so tests never share or inherit generated input files.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "sp-editordata-" + Guid.NewGuid().ToString("N"));

        public EditorDataTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // The recursive delete removes every generated CSV, PDF, XML and XLSX file. The import
            // test's settings file lives outside this folder, so that test deletes it itself.
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Fills a new row from (column, value) pairs and appends it. Columns that are not named
        /// keep whatever the table supplies, and the returned row lets a caller read such a value
        /// back, as the validation test does with Id.
        /// </summary>
        static DataRow AddRow(DataTable table, params (string Column, object Value)[] values)
        {
            var row = table.NewRow();
            foreach (var value in values)
                row[value.Column] = value.Value;
            // NewRow only creates a detached row; it joins the table, with its constraints and
            // change events, only when it is added here.
            table.Rows.Add(row);
            return row;
        }

        // ---- 1. Database tables ----

        [Fact]
        public void ARowEditedInEachTableIsUndoneAndRedone()
        {
            // Every table is exercised against the same project, control and history, and each
            // iteration undoes its own two steps, so the next table starts empty again.
            var project = new Project();
            var control = new DatabaseEditorControl();
            // The main window attaches the project to the tables and their change notices to the history.
            typeof(DatabaseEditorControl).GetMethod("AttachProject", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { project });
            // The history listens to the control's DataSetChangedNotifier, which is why a grid
            // edit committed through the binding below becomes an undoable step.
            var history = new HistoryManager();
            history.AttachProject(project, control.DataSetChangedNotifier);
            using (var ui = new Ui(control))
            {
                // Each tuple holds the control's table index, the DataSet table name and the
                // column to edit. The journal table is edited through Header and the others
                // through Name.
                foreach (var (index, name, column) in new[] { (DatabaseEditorControl.OperatorsTableIdx, "Operators", "Name"),
                    (DatabaseEditorControl.ProductTypesTableIdx, "ProductTypes", "Name"), (DatabaseEditorControl.TaraTableIdx, "Containers", "Name"),
                    (DatabaseEditorControl.ProductsTableIdx, "Products", "Name"), (DatabaseEditorControl.JournalTableIdx, "Logs", "Header") })
                {
                    var table = project.DataSet.Tables[name];
                    // Switching CurrentTableIndex shows that table's grid; only the visible
                    // GridControlEx is taken, so grids of other tables are ignored.
                    control.CurrentTableIndex = index;
                    // This adds an empty row, which becomes row 0 because the table starts empty.
                    ui.ClickItem("Добавить");
                    var grid = ui.All<GridControlEx>().Single(x => x.Visible);
                    // The first header is the fixed identifier caption, and the second must match
                    // the caption of the table's second column.
                    Assert.Equal(new[] { "Идентификатор", table.Columns[1].Caption }, grid.Columns.Cast<DataGridViewColumn>().Take(2).Select(x => x.HeaderText));
                    grid.CurrentCell = grid.Rows[0].Cells[column];
                    // BeginEdit(true) selects the cell text so that assigning EditingControl.Text
                    // replaces it.
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "Значение " + name;
                    // EndEdit commits the cell to the bound row view only. EndCurrentEdit on the
                    // currency manager then pushes it into the DataRow, and without it the table
                    // would not yet hold the value.
                    grid.EndEdit();
                    grid.BindingContext[grid.DataSource, grid.DataMember].EndCurrentEdit();
                    Assert.Equal("Значение " + name, table.Rows[0][column]);

                    // The first Undo reverts only the edit and leaves the added row with DBNull in
                    // the column. Redo reapplies it, and since it is the newest step nothing
                    // further can be redone.
                    history.Undo();
                    Assert.Equal(DBNull.Value, table.Rows[0][column]);
                    history.Redo();
                    Assert.Equal("Значение " + name, table.Rows[0][column]);
                    Assert.False(history.CanRedo);
                    history.Undo();
                    // The second Undo removes the added row itself.
                    history.Undo();
                    Assert.Empty(table.Rows);
                }
            }
        }

        // ---- 2. Marking codes ----

        [Fact]
        public void MarkingCodesAreLoadedFromCsvAndPdfAndTheSourceIsRemoved()
        {
            // The CSV holds three codes, one per line.
            var csv = Path.Combine(m_folder, "партия.csv");
            File.WriteAllLines(csv, new[] { "0104600000000017215aaaaaA", "0104600000000017215aaaaaB", "0104600000000017215aaaaaC" });
            // The PDF page holds two text lines, each a code followed by a space and a tail. The
            // stored codes asserted below are only the part before the space, and they appear in
            // page order from top to bottom.
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var page = builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
            page.AddText("0104600000000024215bbbbbA 93dGVz", 10, new PdfPoint(25, 700), font);
            page.AddText("0104600000000024215bbbbbB 93dGVy", 10, new PdfPoint(25, 680), font);
            var pdf = Path.Combine(m_folder, "заказ.pdf");
            File.WriteAllBytes(pdf, builder.Build());

            var project = new Project();
            var control = new MarkingCodesControl();
            control.AttachProject(project);
            var sources = project.DataSet.Tables["HonestSigns"];
            var codes = project.DataSet.Tables["HonestSignCodes"];
            using (var ui = new Ui(control))
            {
                // The path is queued before the click so the Ui timer can type it into the file
                // dialog. The done condition waits until the import has added its source row.
                ui.Answers.Enqueue(csv);
                ui.ClickItem("Создать источник КМ из CSV/TXT", () => sources.Rows.Count == 1);
                ui.Answers.Enqueue(pdf);
                ui.ClickItem("Создать источник КМ из PDF", () => sources.Rows.Count == 2);

                // A source takes its Name from the file name without extension, keeps the full
                // path and counts its codes: 3 for the CSV and 2 for the PDF.
                Assert.Equal(new object[] { "партия", csv, 3 }, new[] { sources.Rows[0]["Name"], sources.Rows[0]["SourceFilePath"], sources.Rows[0]["Count"] });
                Assert.Equal(new object[] { "заказ", pdf, 2 }, new[] { sources.Rows[1]["Name"], sources.Rows[1]["SourceFilePath"], sources.Rows[1]["Count"] });
                // HonestSignCodes rows point at their source through HonestSignId, so this Id
                // selects the PDF's codes.
                int pdfId = (int)sources.Rows[1]["Id"];
                Assert.Equal(new[] { "0104600000000024215bbbbbA", "0104600000000024215bbbbbB" },
                    codes.Rows.Cast<DataRow>().Where(x => (int)x["HonestSignId"] == pdfId).Select(x => (string)x["Code"]));

                var grid = ui.All<GridControlEx>().Single();
                // Clicked: the row becomes current and the one selected; only it is removed.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Yes answers the confirmation message box that the removal shows.
                ui.Answers.Enqueue(DialogResult.Yes);
                // The removed source stays in Rows marked Deleted, so the wait counts only rows in
                // any other state.
                ui.ClickItem("Удалить источник КМ", () => sources.Rows.Cast<DataRow>().Count(x => x.RowState != DataRowState.Deleted) == 1);

                Assert.Equal(new[] { "заказ" }, sources.Rows.Cast<DataRow>().Where(x => x.RowState != DataRowState.Deleted).Select(x => (string)x["Name"]));
                // Rows.Count includes Deleted rows, so a count of 2 shows the CSV source's three
                // codes were taken out of the table outright, unlike the source row itself.
                Assert.Equal(2, codes.Rows.Count);
                Assert.All(codes.Rows.Cast<DataRow>(), x => Assert.Equal(pdfId, x["HonestSignId"]));
            }
        }

        // ---- 3. Variables and counters ----

        [Fact]
        public void VariablesAndCountersAreAddedChangedAndRemovedAndTheWeightVariablesOnlyOnce()
        {
            var project = new Project();
            // AllowMinMaxVariables offers the minimum and maximum weight entries in the add menu.
            // The same control is later reattached to ProductCounters.
            var control = new VariableAndCounterEditorControl { AllowMinMaxVariables = true };
            control.AttachCollection(project.PortionVariables, project);
            using (var ui = new Ui(control))
            {
                var list = ui.Find<ListView>("listView");
                var grid = ui.Find<PropertyGrid>("propertyGrid");
                // The add menu is a private field, read by reflection so its items can be clicked
                // and their Available state checked.
                var menu = (ContextMenuStrip)typeof(VariableAndCounterEditorControl).GetField("contextMenuStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);

                // button_Add opens the menu, and the numeric entry adds a NumericVariable with the
                // first default name.
                ui.Click("button_Add");
                menu.Items["contextMenuItem_Numeric"].PerformClick();
                var variable = Assert.IsType<NumericVariable>(project.PortionVariables.Single());
                Assert.Equal("Переменная 1", list.Items[0].Text);

                // The PropertyGrid is filled only once the selection event has been processed,
                // hence the Pump before SelectedObject is read.
                list.Items[0].Selected = true;
                ui.Pump();
                var adapter = Assert.IsType<NumericVariableAdapter>(grid.SelectedObject);
                // Adapter setters write straight through to the variable and rename its list item
                // without another pump.
                adapter.Name = "Вес тары";
                adapter.Value = 1.25m;
                Assert.Equal("Вес тары", list.Items[0].Text);
                Assert.Equal(1.25m, variable.Value);

                // button_Remove deletes the selected variable from both the collection and the
                // list.
                ui.Click("button_Remove");
                Assert.Empty(project.PortionVariables);
                Assert.Empty(list.Items);

                ui.Click("button_Add");
                // Both weight entries are offered while neither exists. After each has been added
                // once, opening the menu a third time hides both, so each can exist only once.
                Assert.True(menu.Items["contextMenuItem_MinWeight"].Available && menu.Items["contextMenuItem_MaxWeight"].Available);
                menu.Items["contextMenuItem_MinWeight"].PerformClick();
                ui.Click("button_Add");
                menu.Items["contextMenuItem_MaxWeight"].PerformClick();
                ui.Click("button_Add");
                Assert.False(menu.Items["contextMenuItem_MinWeight"].Available || menu.Items["contextMenuItem_MaxWeight"].Available);
                // The last menu is closed without choosing an item, leaving just the two weight
                // variables.
                menu.Close();
                Assert.Equal(new[] { "Минимальный вес", "Максимальный вес" }, project.PortionVariables.Select(x => x.Name));
                list.Items[0].Selected = true;
                ui.Pump();
                // A weight variable is edited through CalculatedNumericVariableAdapter rather than
                // the plain numeric adapter.
                Assert.IsType<CalculatedNumericVariableAdapter>(grid.SelectedObject);

                // Attaching only a collection switches the control to counters. Here button_Add
                // adds a counter directly, named "Счетчик 1" with formula '1' and start value 0.
                control.AttachCollection(project.ProductCounters);
                ui.Click("button_Add");
                var counter = project.ProductCounters.Single();
                Assert.Equal(new object[] { "Счетчик 1", "'1'", 0m }, new object[] { counter.Name, counter.Formula, counter.StartValue });
                list.Items[0].Selected = true;
                ui.Pump();
                var counterAdapter = Assert.IsType<CounterAdapter>(grid.SelectedObject);
                counterAdapter.Formula = "'2'";
                counterAdapter.StartValue = 10m;
                Assert.Equal(new object[] { "'2'", 10m }, new object[] { counter.Formula, counter.StartValue });
                ui.Click("button_Remove");
                Assert.Empty(project.ProductCounters);
            }
        }

        // ---- 4. Import ----

        [Fact]
        public void ProductsAreImportedFromCsvAndXlsxByIdentifierWithTheMappingKeptForTheProject()
        {
            // Saving gives the project a FileName, and the import settings file path built below
            // is derived from that name.
            var project = new Project();
            project.Save(Path.Combine(m_folder, "Импорт" + Guid.NewGuid().ToString("N") + ".spp"));
            var products = project.DataSet.Tables["Products"];
            // Identifier 100 is also in the CSV and will be renamed. Identifier 300 is absent from
            // both files, so it survives the first import but not the second, which deletes
            // missing rows.
            AddRow(products, ("Name", "Старое имя"), ("Identifier", "100"));
            AddRow(products, ("Name", "Нет в файле"), ("Identifier", "300"));
            var csv = Path.Combine(m_folder, "products.csv");
            File.WriteAllText(csv, "Наименование,Идентификатор\nГовядина,100\nСвинина,200\n", Encoding.UTF8);
            // The mapping used by the first import ends up in this per-project file under the
            // application data folder; the finally block deletes it so it never outlasts the test.
            var settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SimplePacking") + @"\configs\"
                + Path.GetFileNameWithoutExtension(project.FileName) + "_import_settings.xml";
            try
            {
                using (var form = new ImportForm(csv, project))
                using (var ui = new Ui(form))
                {
                    var tables = ui.Find<DevExpress.XtraEditors.ComboBoxEdit>("comboBoxEdit_ProjectTables");
                    tables.SelectedItem = tables.Properties.Items.Cast<object>().Single(x => x.ToString() == "Номенклатура");
                    // Auto mapping pairs the file's headers with the table's columns. Each
                    // connection names a table column and its source range, here A2:A3 and B2:B3
                    // for the CSV's two data rows read as a worksheet.
                    ui.Click("simpleButton_AutoMapping");
                    var connections = ui.Find<DevExpress.XtraEditors.ListBoxControl>("listBoxControl_Connections");
                    Assert.Equal(new[] { "Номенклатура/Наименование <- Диапазон: \"A2:A3\", Рабочий лист:\"Sheet1\"", "Номенклатура/Идентификатор <- Диапазон: \"B2:B3\", Рабочий лист:\"Sheet1\"" },
                        connections.Items.Cast<object>().Select(x => x.ToString()));
                    connections.SelectedIndex = 0;
                    // The import closes or hides the form when it finishes, which ends the wait.
                    ui.Click("simpleButton_Import", () => form.IsDisposed || !form.Visible);
                }

                // 100 is renamed, 200 is added and 300 is untouched, so rows are matched by
                // Identifier and not by Name.
                Assert.Equal(new[] { "Говядина/100", "Нет в файле/300", "Свинина/200" }, Names(products));

                var xlsx = Path.Combine(m_folder, "products.xlsx");
                // The workbook has the same headers. 200 gets a new name and 400 is new.
                WriteXlsx(xlsx, new[] { "Наименование", "Идентификатор" }, new[] { "Свинина охл.", "200" }, new[] { "Баранина", "400" });
                using (var form = new ImportForm(xlsx, project))
                using (var ui = new Ui(form))
                {
                    var connections = ui.Find<DevExpress.XtraEditors.ListBoxControl>("listBoxControl_Connections");
                    // Two connections appear without auto mapping, because the mapping from the
                    // first import is kept for this project.
                    Assert.Equal(2, connections.ItemCount);
                    connections.SelectedIndex = 0;
                    // checkEdit_DeleteRows also removes rows absent from the file, which takes
                    // away 100 and 300.
                    ui.Find<DevExpress.XtraEditors.CheckEdit>("checkEdit_DeleteRows").Checked = true;
                    ui.Click("simpleButton_Import", () => form.IsDisposed || !form.Visible);
                }

                Assert.Equal(new[] { "Баранина/400", "Свинина охл./200" }, Names(products));
            }
            finally
            {
                File.Delete(settings);
            }
        }

        /// <summary>
        /// Skips Deleted rows, since reading a field of one throws. The rest are formatted as
        /// "Name/Identifier" and sorted, so assertions do not depend on row order.
        /// </summary>
        static IEnumerable<string> Names(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Where(x => x.RowState != DataRowState.Deleted).Select(x => x["Name"] + "/" + x["Identifier"]).OrderBy(x => x);
        }

        [Fact]
        public void AnXmlDataFileIsImportedAndABrokenOneIsRefused()
        {
            var project = new Project();
            // The existing operator has identifier 7, which the XML's first row matches.
            AddRow(project.DataSet.Tables["Operators"], ("Name", "Иванов"), ("Identifier", "7"));
            var xml = Path.Combine(m_folder, "data.xml");
            // Operators row 7 updates the existing operator, and row 8 is new. Containers gets one
            // row with a decimal weight, while the Logs row is expected to be ignored.
            File.WriteAllText(xml, @"<Data>
  <Table Name='Operators'>
    <Row><Cell Name='Name'>Иванов И.И.</Cell><Cell Name='Identifier'>7</Cell></Row>
    <Row><Cell Name='Name'>Петров</Cell><Cell Name='Identifier'>8</Cell></Row>
  </Table>
  <Table Name='Containers'>
    <Row><Cell Name='Name'>Ящик</Cell><Cell Name='Identifier'>Я1</Cell><Cell Name='Weight'>0.35</Cell></Row>
  </Table>
  <Table Name='Logs'><Row><Cell Name='Header'>не импортируется</Cell></Row></Table>
</Data>");
            // An XML file is imported as soon as the form opens, with no click; the pump waits
            // until the form closes or hides.
            using (var form = new ImportForm(xml, project))
            using (var ui = new Ui(form))
                ui.Pump(() => form.IsDisposed || !form.Visible);

            Assert.Equal(new[] { "Иванов И.И./7", "Петров/8" }, Names(project.DataSet.Tables["Operators"]));
            var container = project.DataSet.Tables["Containers"].Rows.Cast<DataRow>().Single();
            // The text 0.35 arrives as the decimal 0.35m in the Weight column.
            Assert.Equal(new object[] { "Ящик", 0.35m }, new[] { container["Name"], container["Weight"] });
            Assert.Empty(project.DataSet.Tables["Logs"].Rows);

            // The XML is now truncated. The form must report a load error and leave Operators with
            // its two rows.
            File.WriteAllText(xml, "<Data><Table Name='Operators'>");
            using (var form = new ImportForm(xml, project))
            using (var ui = new Ui(form))
            {
                // The timer records the message box text and closes it with OK, since no answer is
                // queued.
                ui.Pump(() => ui.Messages.Count == 1);
                Assert.Equal("Ошибка загрузки данных XML", ui.Messages[0]);
                Assert.Equal(2, project.DataSet.Tables["Operators"].Rows.Count);
            }
        }

        /// <summary>A workbook of one sheet with the rows as shared strings.</summary>
        static void WriteXlsx(string path, params string[][] rows)
        {
            // Each distinct cell text gets one shared-string index, its position in first-seen
            // order. Cells refer to it by that index with t='s', so a repeated text is stored
            // once.
            var strings = rows.SelectMany(x => x).Distinct().ToList();
            // A cell reference is a letter counted from 'A' plus the 1-based row number. For
            // example, the second data row's second cell is B3, and a single letter covers columns
            // A to Z.
            string sheetRows = string.Concat(rows.Select((row, r) => $"<row r='{r + 1}'>"
                + string.Concat(row.Select((cell, c) => $"<c r='{(char)('A' + c)}{r + 1}' t='s'><v>{strings.IndexOf(cell)}</v></c>")) + "</row>"));
            // The package contains content types, the package relationship to the workbook, a
            // one-sheet workbook, its relationships to the sheet and to the shared strings, and
            // those two parts.
            var parts = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<Types xmlns='http://schemas.openxmlformats.org/package/2006/content-types'><Default Extension='rels' ContentType='application/vnd.openxmlformats-package.relationships+xml'/><Default Extension='xml' ContentType='application/xml'/>"
                    + "<Override PartName='/xl/workbook.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml'/><Override PartName='/xl/worksheets/sheet1.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml'/>"
                    + "<Override PartName='/xl/sharedStrings.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml'/></Types>",
                ["_rels/.rels"] = "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument' Target='xl/workbook.xml'/></Relationships>",
                ["xl/workbook.xml"] = "<workbook xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'><sheets><sheet name='Лист1' sheetId='1' r:id='rId1'/></sheets></workbook>",
                ["xl/_rels/workbook.xml.rels"] = "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet' Target='worksheets/sheet1.xml'/>"
                    + "<Relationship Id='rId2' Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings' Target='sharedStrings.xml'/></Relationships>",
                ["xl/worksheets/sheet1.xml"] = $"<worksheet xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main'><sheetData>{sheetRows}</sheetData></worksheet>",
                ["xl/sharedStrings.xml"] = "<sst xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main'>" + string.Concat(strings.Select(x => $"<si><t>{x}</t></si>")) + "</sst>",
            };
            // Each part is a zip entry written as UTF-8 without a byte order mark. Disposing the
            // writer closes the entry before the next one is created, and ZipArchive in create
            // mode allows only one open entry at a time.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var part in parts)
                    using (var writer = new StreamWriter(zip.CreateEntry(part.Key).Open(), new UTF8Encoding(false)))
                        writer.Write(part.Value);
        }

        // ---- 5. Validation ----

        [Fact]
        public void ValidationFindsEachKindOfIssueAndNoneInACleanProject()
        {
            // The first project has a type, two typed products with distinct identifiers, a
            // counter with a valid formula and a label with a text item, so it has no issues.
            var project = new Project();
            var types = project.DataSet.Tables["ProductTypes"];
            int typeId = (int)AddRow(types, ("Name", "Мясо"))["Id"];
            var products = project.DataSet.Tables["Products"];
            AddRow(products, ("Name", "Говядина"), ("Identifier", "100"), ("IdProductType", typeId));
            AddRow(products, ("Name", "Свинина"), ("Identifier", "200"), ("IdProductType", typeId));
            project.ProductCounters.Add(new Counter { Name = "Порции", Formula = "'1'" });
            var template = new Template();
            project.Templates.Add(template);
            var label = new LabelTemplate2024 { FriendlyName = "Мясо (Порция)" };
            template.LabelTemplate2024s.Add(label);
            label.Items.Add(new TextBoxLabel { Formula = "'Мясо'" });

            Assert.Empty(ProjectValidator.Validate(project));

            // Then one issue of each kind is added: an untyped product that reuses identifier 100,
            // an operator counter whose formula "1 +" is incomplete, and an image item with no
            // image.
            AddRow(products, ("Name", "Баранина"), ("Identifier", "100"));
            project.OperatorCounters.Add(new Counter { Name = "Ящики", Formula = "1 +" });
            label.Items.Add(new ImageLabel { X = 30, Y = 40 });
            var issues = ProjectValidator.Validate(project);

            // Issues come in the order checked here, and a row is described as "Name
            // (Identifier)".
            var missed = Assert.IsType<MissedFieldValueIssue>(issues[0]);
            Assert.Equal(new[] { "Номенклатура", "Баранина (100)", "Тип номенклатуры" }, new[] { missed.Table, missed.Row, missed.MissedField });
            var duplicated = Assert.IsType<DuplicatedIdentifiersIssue>(issues[1]);
            // Rows lists every duplicate in table order, separated by a comma with no space.
            Assert.Equal(new[] { "100", "Говядина (100),Баранина (100)" }, new[] { duplicated.Identifier, duplicated.Rows });
            var formula = Assert.IsType<BadFormulaIssue>(issues[2]);
            Assert.Equal(new[] { "Счетчики/Оператор", "Ящики" }, new[] { formula.ObjectType, formula.ObjectName });
            var image = Assert.IsType<ImageLabelItemIsEmptyIssue>(issues[3]);
            Assert.Equal(new[] { "Мясо (Порция)", "Изображение (X=30, Y=40)" }, new[] { image.LabelTemplateName, image.LabelItemName });
            Assert.Equal(4, issues.Count);

            // The dialog shows one row per category, with its issue count in brackets.
            var dialog = new ValidationIssuesDialog(issues);
            using (var ui = new Ui(dialog))
            {
                var categories = ui.Find<DevExpress.XtraGrid.GridControl>("gridControl_Issues").Rows.Cast<DataGridViewRow>();
                Assert.Equal(new[] { "Незаполненные поля (1)", "Повторяющиеся идентификаторы в Номенклатуре (1)", "Ошибки в формулах (1)", "Пустые поля-изображения в шаблоне этикетки (1)" },
                    categories.Select(x => ((ValidationIssuesDialog.ValidationIssuesDialogItem)x.DataBoundItem).CategoryName));
                // Continue asks for confirmation. The queued Yes answers it and then becomes the
                // dialog's own result.
                ui.Answers.Enqueue(DialogResult.Yes);
                ui.Click("simpleButton_Continue", () => dialog.DialogResult == DialogResult.Yes);
                Assert.StartsWith("Ошибки могут привести к некорректной работе", ui.Messages.Single());
            }
        }

        /// <summary>
        /// Shows a control or form on this thread, answers its message boxes and file dialogs as a person would (queued
        /// answers: a DialogResult for a message box, a path for a file dialog) and pumps messages.
        /// </summary>
        sealed class Ui : IDisposable
        {
            readonly Form m_form;
            readonly System.Windows.Forms.Timer m_timer;
            /// <summary>
            /// The thread's context and the AutoInstall flag are captured before the constructor
            /// changes them, so Dispose can restore both.
            /// </summary>
            readonly SynchronizationContext m_previous = SynchronizationContext.Current;
            readonly bool m_previousAutoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            /// <summary>
            /// Continuations posted here run only when Pump drains the queue, which keeps them on
            /// this thread and in step with the test.
            /// </summary>
            readonly QueueContext m_context = new QueueContext();

            /// <summary>
            /// Holds the message box texts seen, in order, including those answered with the
            /// default OK.
            /// </summary>
            public List<string> Messages { get; } = new List<string>();

            /// <summary>
            /// Answers are consumed from the front. A string at the front is not used for a message
            /// box, which then gets OK, and a DialogResult at the front is not used for a file
            /// dialog, which is then left open.
            /// </summary>
            public Queue<object> Answers { get; } = new Queue<object>();

            public Ui(Control content)
            {
                // Mono posts WindowsFormsSynchronizationContext work to the thread that first used it: the awaits
                // continue in this thread's queue instead, run while pumping.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                // With AutoInstall off, creating and showing controls does not replace this
                // context.
                SynchronizationContext.SetSynchronizationContext(m_context);
                // A Form is shown as it is; any other control is docked to fill a 1000×700 host
                // form.
                m_form = content as Form;
                if (m_form == null)
                {
                    m_form = new Form { Width = 1000, Height = 700 };
                    content.Dock = DockStyle.Fill;
                    m_form.Controls.Add(content);
                }
                // The timer answers the dialogs a form opens while it loads, too.
                m_timer = new System.Windows.Forms.Timer { Interval = 20 };
                // Timer ticks are delivered only while messages are pumped, either by DoEvents in
                // Pump or by a modal dialog's own loop. That is how a dialog gets answered while
                // ShowDialog blocks the clicking code.
                m_timer.Tick += (s, e) => AnswerDialogs();
                m_timer.Start();
                m_form.Show();
                // Load and the first layout run here, before the test looks for controls.
                Application.DoEvents();
            }

            /// <summary>
            /// Visits the modal forms owned by this thread. A message box has its text recorded and
            /// is closed with the queued DialogResult or OK, while any other modal form gets the
            /// queued path if one is at the front.
            /// </summary>
            void AnswerDialogs()
            {
                // ToList takes a snapshot, because answering a dialog closes it and changes
                // Application.OpenForms.
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(x => x.Modal && !x.InvokeRequired).ToList())
                {
                    // Only a form type with a non-public msgbox_text field is treated as a message
                    // box.
                    var text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(dialog));
                        // Setting DialogResult on a modal form ends its ShowDialog.
                        dialog.DialogResult = Answers.Count > 0 && Answers.Peek() is DialogResult ? (DialogResult)Answers.Dequeue() : DialogResult.OK;
                    }
                    else if (Answers.Count > 0 && Answers.Peek() is string file)
                    {
                        // The path is dequeued at once, so a later tick does not type it again
                        // while the posted clicks are still pending.
                        Answers.Dequeue();
                        // Mono's dialog wants its current folder to exist: the file's folder is opened first. Clicked
                        // after this tick, so that the timer answers a message box the dialog may show.
                        var name = dialog.Controls.OfType<ComboBox>().First(x => x.GetType() == typeof(ComboBox) && x.DropDownStyle == ComboBoxStyle.DropDown);
                        var open = dialog.Controls.OfType<Button>().First(x => x.Text == "Open");
                        // BeginInvoke defers the clicks past this tick, as the comment above
                        // explains.
                        dialog.BeginInvoke((Action)(() =>
                        {
                            // The first round types the folder and clicks Open to navigate into
                            // it; the second types the full path and accepts the file.
                            foreach (var path in new[] { Path.GetDirectoryName(file), file })
                            {
                                // Clearing the selections in the file lists means Open acts on the
                                // typed text rather than on a selected entry.
                                foreach (var files in All<ListView>(dialog))
                                    files.SelectedItems.Clear();
                                name.Text = path;
                                open.PerformClick();
                            }
                        }));
                    }
                }
            }

            public T Find<T>(string name) where T : Control
            {
                // Single throws when the name is missing or appears twice, so a renamed control
                // fails the test at this call.
                return (T)m_form.Controls.Find(name, true).Single();
            }

            /// <summary>
            /// Walks the tree depth first, yielding each parent before its children. The walk is
            /// lazy, so it sees whatever controls exist while it is enumerated.
            /// </summary>
            public IEnumerable<T> All<T>(Control parent = null) where T : Control
            {
                foreach (Control child in (parent ?? m_form).Controls)
                {
                    if (child is T found)
                        yield return found;
                    foreach (var inner in All<T>(child))
                        yield return inner;
                }
            }

            /// <summary>
            /// Without a condition, the Pump after the click still runs at least one round and
            /// waits out any wait cursor.
            /// </summary>
            public void Click(string button, Func<bool> done = null)
            {
                Find<Button>(button).PerformClick();
                Pump(done);
            }

            /// <summary>Clicks the bar item shown with this caption.</summary>
            public void ClickItem(string caption, Func<bool> done = null)
            {
                // Takes the first visible item with this caption across all tool strips. A split
                // button is clicked on its button part, so its drop-down does not open.
                var item = All<ToolStrip>().SelectMany(x => x.Items.Cast<ToolStripItem>()).First(x => x.Text == caption && x.Visible);
                if (item is ToolStripSplitButton split)
                    split.PerformButtonClick();
                else
                    item.PerformClick();
                Pump(done);
            }

            /// <summary>
            /// Each round runs queued continuations, processes window messages and sleeps 5 ms.
            /// Rounds repeat while done returns false or any control or the form shows a wait
            /// cursor. After 30 seconds it throws with the captured messages, so a dialog nobody
            /// answered shows up in the failure.
            /// </summary>
            public void Pump(Func<bool> done = null)
            {
                var watch = Stopwatch.StartNew();
                do
                {
                    m_context.Run();
                    Application.DoEvents();
                    Thread.Sleep(5);
                    if (watch.Elapsed > TimeSpan.FromSeconds(30))
                        throw new TimeoutException("not done; messages: " + string.Join(" | ", Messages));
                }
                while (!(done?.Invoke() ?? true) || All<Control>().Any(x => x.UseWaitCursor) || (!m_form.IsDisposed && m_form.UseWaitCursor));
                // One more pass handles messages raised by the last continuations.
                Application.DoEvents();
            }

            public void Dispose()
            {
                // The timer stops first so no tick answers dialogs during disposal. The form is
                // disposed only if it has not closed itself, and then the earlier context and
                // AutoInstall flag are restored for later tests on this thread.
                m_timer.Dispose();
                if (!m_form.IsDisposed)
                    m_form.Dispose();
                SynchronizationContext.SetSynchronizationContext(m_previous);
                WindowsFormsSynchronizationContext.AutoInstall = m_previousAutoInstall;
            }

            /// <summary>
            /// Post queues work without running it, while Send runs it at once on the caller's
            /// thread. CreateCopy returns this instance, so captured copies share the one queue
            /// that Run drains.
            /// </summary>
            sealed class QueueContext : SynchronizationContext
            {
                /// <summary>
                /// A concurrent queue lets work finished on thread-pool threads be posted while the
                /// test thread drains it.
                /// </summary>
                readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> m_queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

                public override void Post(SendOrPostCallback d, object state)
                {
                    m_queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                }

                public override void Send(SendOrPostCallback d, object state)
                {
                    d(state);
                }

                public override SynchronizationContext CreateCopy()
                {
                    return this;
                }

                /// <summary>
                /// Drains until the queue is empty, including items posted by items run in the same
                /// pass.
                /// </summary>
                public void Run()
                {
                    KeyValuePair<SendOrPostCallback, object> item;
                    while (m_queue.TryDequeue(out item))
                        item.Key(item.Value);
                }
            }
        }
    }
}
