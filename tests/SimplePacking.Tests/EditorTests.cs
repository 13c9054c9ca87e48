/*
 * xUnit tests that drive the editor's real main window and label designer in this process. Each
 * test builds the application's host through the editor's own host builder, saves a small project
 * into a fresh temp folder and opens FluentMainForm on it. It then acts through toolbar buttons,
 * menus, raised input events and private handlers. Modal dialogs are answered by the nested Ui
 * helper: it installs a queue-based synchronization context and a WinForms timer, which finds the
 * topmost unanswered modal form and applies the next queued answer. Posted continuations run only
 * when a test calls Ui.Pump, so saving and exporting are waited for by pumping until a file or
 * message appears.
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
using System.Threading;
using System.Windows.Forms;
using Common;
using Common.Label;
using Common.Labels;
using Common.Labels.BarcodeLabels;
using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram;
using LicenseServer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using SimplePacking.History;
using SimplePacking.Model.Common.Services.ForProject;
using SimplePacking.Model.Editor.Services.ForProject;
using SimplePacking.Model.Services.Credentials;
using SimplePacking.Model.Common.Services.Credentials;
using SimplePacking.Presenter.Editor;
using SimplePacking.Presenter.Editor.LicenseManagement;
using SimplePacking.Presenter.Editor.Settings;
using WelriLia;
using WelriLia.Controls;
using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>
    /// The editor's start, main window and label designer (006, 002), driven as a person drives them: the window
    /// opened on a project file, the designer's buttons clicked and its dialogs answered.
    /// </summary>
    [Collection("Formula functions")]
    public sealed class EditorTests : IDisposable
    {
        /// <summary>
        /// A minimal SVG for the symbol test; the elements test inserts a unique comment into it,
        /// so each run's symbol file has different content.
        /// </summary>
        const string Symbol = "<svg xmlns='http://www.w3.org/2000/svg' id='editor' width='10' height='10'><rect x='0' y='0' width='10' height='10' fill='black'/></svg>";

        /// <summary>
        /// Each test instance (xUnit makes one per test) gets its own folder for application data,
        /// fonts, the project file and exported packages; Dispose deletes it recursively.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "sp-editor-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Hosts and windows registered by Services and MainWindow; disposed in reverse, so a
        /// window goes before the host whose services it was given.
        /// </summary>
        readonly List<IDisposable> m_disposables = new List<IDisposable>();

        public EditorTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            foreach (var disposable in Enumerable.Reverse(m_disposables))
                disposable.Dispose();
            // The folder goes last, after everything that was given paths inside it has been
            // disposed.
            Directory.Delete(m_dir, true);
        }

        /// <summary>The services as Program.Main builds them, with the servers given in the configuration.</summary>
        IServiceProvider Services(string licensingServer = "http://127.0.0.1:9")
        {
            // The HonestSign store is backed by a file inside this test's folder.
            var honestSign = new HonestSign.HonestSign(Path.Combine(m_dir, "honestsign.dat"), true);
            // Program is internal to the editor (its Main is the start); its host builder is called as Main calls it.
            var builder = (IHostBuilder)typeof(FluentMainForm).Assembly.GetType("SimplePacking.Program")
                .GetMethod("CreateHostBuilder", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new TestApplicationData(m_dir), new Common.Fonts.FontsService(m_dir), honestSign });
            // These sources are added after the ones the editor's builder sets up, so these server
            // addresses take precedence; both default to the loopback discard port unless a test
            // passes its own server's address.
            var host = builder
                .ConfigureAppConfiguration((context, c) => c.AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["Servers:Licensing"] = licensingServer,
                    ["Servers:Metrics"] = "http://127.0.0.1:9",
                }))
                .Build();
            // The host is disposed with the test, after any window opened on its services.
            m_disposables.Add(host);
            return host.Services;
        }

        /// <summary>
        /// Sets only the named columns, so the others keep the table's defaults; an unknown column
        /// name makes the row indexer throw.
        /// </summary>
        static DataRow AddRow(DataTable table, params (string Column, object Value)[] values)
        {
            var row = table.NewRow();
            foreach (var (column, value) in values)
                row[column] = value;
            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// A project with products of two types, a container, two operators and the template "Основной" (its three
        /// labels, the portion one with the product's name), printed for the first type only; saved as the window
        /// saves.
        /// </summary>
        string SaveProject(IServiceProvider services)
        {
            // The products' IdProductType values 1 and 2 follow the order the types are added; the
            // data browser test relies on exactly two products, Молоко 3,2% and Кефир 1%, having
            // type 1.
            var project = new Project { Name = "Линия 1" };
            var data = project.DataSet;
            AddRow(data.Tables[Project.ProductTypesTableName], ("Name", "Молоко"));
            AddRow(data.Tables[Project.ProductTypesTableName], ("Name", "Сыр"));
            AddRow(data.Tables[Project.ProductsTableName], ("Name", "Молоко 3,2%"), ("Identifier", "4601234567893"), ("IdProductType", 1));
            AddRow(data.Tables[Project.ProductsTableName], ("Name", "Кефир 1%"), ("Identifier", "4601234567800"), ("IdProductType", 1));
            AddRow(data.Tables[Project.ProductsTableName], ("Name", "Сыр Российский"), ("Identifier", "4601234567817"), ("IdProductType", 2));
            AddRow(data.Tables[Project.TaraTableName], ("Name", "Ящик"), ("Weight", 1.2m));
            AddRow(data.Tables[Project.OperatorsTableName], ("Name", "Иванов"));
            AddRow(data.Tables[Project.OperatorsTableName], ("Name", "Петров"));
            var template = new Template { Name = "Основной" };
            // Three labels per template, suffixed portion, box and container and all 58 x 60. Only
            // the first gets an item, so the designer, which opens on it, shows the single text
            // bound to the product name.
            foreach (var (suffix, caption) in new[] { ("portion", "Порция"), ("box", "Ящик"), ("container", "Поддон") })
                template.LabelTemplate2024s.Add(new LabelTemplate2024 { Name = "Основной_" + suffix, FriendlyName = $"Основной ({caption})", Width = 58, Height = 60 });
            template.LabelTemplate2024s[0].Items.Add(new TextBoxLabel { Formula = "FIELD('Name','НОМЕНКЛАТУРА')", X = 10, Y = 10, Width = 150, Height = 30 });
            project.Templates.Add(template);
            // Called before a row is added to Project.TemplatesTableName. That row links
            // "Основной" to product type 1, and the templates test reads these links back to see
            // which types a template prints for.
            TemplateHelper.CreateTable(project);
            AddRow(data.Tables[Project.TemplatesTableName], ("Name", "Основной"), (Project.TemplatesTable_IdProductTypeFieldName, 1));
            var file = Path.Combine(m_dir, "line.sppa");
            // Waited for off this thread, whose queue runs only while a test pumps it.
            System.Threading.Tasks.Task.Run(() => services.GetRequiredService<IProjectSavingService>().SaveProjectToFileAsync(project, file, default)).Wait();
            return file;
        }

        /// <summary>The editor's main window on the saved project, as Program.Main opens it with a file argument.</summary>
        FluentMainForm MainWindow(IServiceProvider services, string file)
        {
            // Not shown here; tests that need the window laid out and painted call Show
            // themselves.
            var form = new FluentMainForm(services, file);
            // Added after the host, so the reverse disposal closes the window first.
            m_disposables.Add(form);
            return form;
        }

        /// <summary>
        /// Reads the project.xml entry of a saved .sppa zip as text. Comparing two such strings
        /// checks that opening and saving again leaves the project unchanged. GetEntry returns null
        /// when the entry is missing, and Open then throws.
        /// </summary>
        static string ProjectXml(string sppaFile)
        {
            using (var zip = ZipFile.OpenRead(sppaFile))
            using (var reader = new StreamReader(zip.GetEntry("project.xml").Open()))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Depth-first, pre-order walk over every descendant of the parent, excluding the parent
        /// itself. A control that matches is still searched for nested matches.
        /// </summary>
        static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                    yield return found;
                foreach (var inner in All<T>(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Single throws unless exactly one descendant of type T has this name, so a renamed or
        /// duplicated control fails the test at once.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control => All<T>(parent).Single(x => x.Name == name);

        /// <summary>
        /// Clicks the first button anywhere in the dialog whose text matches; First throws when
        /// there is none.
        /// </summary>
        static void ClickButton(Form dialog, string text) => All<Button>(dialog).First(x => x.Text == text).PerformClick();

        /// <summary>Clicks the designer's bar button or bar glyph button with this caption.</summary>
        static void ClickBar(Control control, string caption) =>
            All<ToolStrip>(control).SelectMany(x => x.Items.Cast<ToolStripItem>()).First(x => x.Text == caption).PerformClick();

        /// <summary>
        /// Every top-level item of the menu strip must be a ToolStripMenuItem, or the Cast throws;
        /// the menu and the item are each matched by their exact text.
        /// </summary>
        static void ClickMenu(Form form, string menu, string item) =>
            form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(x => x.Text == menu).DropDownItems.Cast<ToolStripItem>().First(x => x.Text == item).PerformClick();

        /// <summary>Raises a protected input event of the control, as the windowing system would.</summary>
        static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });

        /// <summary>Runs a private handler of the designer (the context menu's commands).</summary>
        static void Handler(LabelEditorControl editor, string name) =>
            typeof(LabelEditorControl).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, null });

        /// <summary>The diagram point (control coordinates) over the middle of an item at the current zoom.</summary>
        static MouseEventArgs Mouse(DiagramControl diagram, DiagramItem item, MouseButtons button, int clicks = 1, float dx = 0, float dy = 0)
        {
            var zoom = diagram.OptionsView.ZoomFactor;
            // The 20 added to each axis is the page's offset in the control, the same origin the
            // page size test checks; the item's centre and the offset are scaled by the zoom.
            // Example: at zoom 1, an item at X 300 and width 150 gives 20 + (300 + 75) = 395, and
            // with dx 40 it gives 435.
            return new MouseEventArgs(button, clicks, (int)(20 + (item.X + item.Width / 2 + dx) * zoom), (int)(20 + (item.Y + item.Height / 2 + dy) * zoom), 0);
        }

        /// <summary>
        /// Covers the start path. The host's presenters are built, the window loads the saved file
        /// into the current project and the designer, and Ctrl+S writes a file whose project.xml
        /// equals the first save.
        /// </summary>
        [Fact]
        public void Start_TheWindowOpensAProjectFile_SetsItGoing_AndSavesItBackEqual()
        {
            var services = Services();
            var file = SaveProject(services);
            var saved = ProjectXml(file);
            var factory = services.GetRequiredService<IPresentersFactory>();
            // The factory must build each of these presenters from the host's registrations.
            Assert.NotNull(factory.CreatePresenter<ISettingsPresenter>());
            Assert.NotNull(factory.CreatePresenter<IProjectSettingsPresenter>());
            Assert.NotNull(factory.CreatePresenter<IAboutPresenter>());
            Assert.NotNull(factory.CreatePresenter<ILicenseManagementPresenter>());

            using (var ui = new Ui())
            {
                var form = MainWindow(services, file);
                form.Show();
                var project = services.GetRequiredService<ICurrentProjectService>().Project;
                Assert.Equal(file, project.FileName);
                Assert.Equal("Линия 1", project.Name);
                var editor = All<LabelEditorControl>(form).Single();
                Assert.Equal("Основной_portion", editor.LabelTemplate.Name);
                var text = Assert.IsType<TextBoxLabel>(Assert.Single(editor.DiagramControl.Items));
                // Content is FIELD('Name','НОМЕНКЛАТУРА') evaluated against the product selected
                // when the project was opened.
                Assert.Equal("Молоко 3,2%", text.Content);
                Assert.Equal("SimplePacking - line.sppa", form.Text);

                // Ctrl+S saves to the file it came from.
                File.Delete(file);
                // Deleting the file first makes its reappearance the sign that saving finished.
                // The save continues on the Ui queue, so Pump runs it until the file exists, or
                // throws after 30 seconds.
                Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.S));
                ui.Pump(() => File.Exists(file));
            }
            // Compared as text: the project.xml written by Ctrl+S must match the one SaveProject
            // wrote exactly.
            Assert.Equal(saved, ProjectXml(file));
        }

        /// <summary>
        /// Renders the designer to a bitmap, then samples pixels just inside and just outside the
        /// page's bottom-right corner.
        /// </summary>
        [Fact]
        public void Designer_ShowsTheLabelPageAtItsSize()
        {
            var services = Services();
            using (var ui = new Ui())
            {
                var form = MainWindow(services, SaveProject(services));
                form.Show();
                var diagram = All<LabelEditorControl>(form).Single().DiagramControl;
                // GetDelta is used here as the scale from the page's millimetres to pixels along
                // each axis.
                var delta = Common.Labels.Utils.GetDelta();
                using (var screen = new System.Drawing.Bitmap(diagram.Width, diagram.Height))
                {
                    diagram.DrawToBitmap(screen, new System.Drawing.Rectangle(0, 0, screen.Width, screen.Height));
                    // At 100 % the 58 x 60 mm page starts at (20, 20): white up to its edges, the canvas beyond them.
                    int right = 20 + (int)(58 * delta.Width), bottom = 20 + (int)(60 * delta.Height);
                    Assert.Equal(System.Drawing.Color.White.ToArgb(), screen.GetPixel(right - 3, bottom - 3).ToArgb());
                    Assert.Equal(diagram.BackColor.ToArgb(), screen.GetPixel(right + 3, 100).ToArgb());
                    Assert.Equal(diagram.BackColor.ToArgb(), screen.GetPixel(100, bottom + 3).ToArgb());
                }
            }
        }

        /// <summary>
        /// Drives the template toolbar (adding, renaming with a change of product types, and
        /// deleting), checking the link rows in the templates table after each step.
        /// </summary>
        [Fact]
        public void Templates_AreAddedWithTheirThreeLabels_EditedAndDeleted_WithTheirProductTypes()
        {
            var services = Services();
            using (var ui = new Ui())
            {
                var form = MainWindow(services, SaveProject(services));
                var project = services.GetRequiredService<ICurrentProjectService>().Project;
                var editor = All<LabelEditorControl>(form).Single();
                var links = project.DataSet.Tables[Project.TemplatesTableName];
                // Skips rows marked Deleted, because reading a field of a deleted DataRow throws;
                // returns the linked product type ids in ascending order.
                IEnumerable<int> TypesOf(string template) => links.Rows.Cast<DataRow>()
                    .Where(x => x.RowState != DataRowState.Deleted && (string)x["Name"] == template).Select(x => (int)x[Project.TemplatesTable_IdProductTypeFieldName]).OrderBy(x => x);

                // A blank name is refused, then the template is named; a new one is offered for every type.
                ui.Answer(dialog => ClickButton(dialog, "OK"));
                ui.Answer(DialogResult.OK);
                ui.Answer(dialog => { Find<TextBox>(dialog, "textBox_Name").Text = "Короба"; ClickButton(dialog, "OK"); });
                ClickBar(editor, "Добавить новый");
                // Single also proves that no other message box or unexpected dialog appeared,
                // since those are recorded in Messages too.
                Assert.Equal("Введите наименование шаблона", ui.Messages.Single());
                var added = project.Templates.Last();
                Assert.Equal("Короба", added.Name);
                Assert.Equal(new[] { "Короба (Порция)", "Короба (Ящик)", "Короба (Поддон)" }, added.LabelTemplate2024s.Select(x => x.FriendlyName));
                Assert.All(added.LabelTemplate2024s, x => Assert.Equal((58, 60), (x.Width, x.Height)));
                // After adding, the designer shows the new template's first label.
                Assert.Same(added.LabelTemplate2024s[0], editor.LabelTemplate);
                // A new template is linked to both product types, 1 and 2.
                Assert.Equal(new[] { 1, 2 }, TypesOf("Короба"));

                // Renamed (its labels follow) and printed for cheese only; the name of another template is refused.
                ui.Answer(dialog => { Find<TextBox>(dialog, "textBox_Name").Text = "Основной"; ClickButton(dialog, "OK"); });
                ui.Answer(DialogResult.OK);
                ui.Answer(dialog =>
                {
                    Find<TextBox>(dialog, "textBox_Name").Text = "Сырные";
                    Find<CheckedListBox>(dialog, "checkedListBox_ProductTypes").SetItemChecked(0, false);
                    ClickButton(dialog, "OK");
                });
                ClickBar(editor, "Изменить");
                Assert.Equal("Шаблон с таким наименованием уже есть", ui.Messages.Last());
                Assert.Equal(new[] { "Сырные (Порция)", "Сырные (Ящик)", "Сырные (Поддон)" }, added.LabelTemplate2024s.Select(x => x.FriendlyName));
                Assert.Equal(new[] { 2 }, TypesOf("Сырные"));
                // No link row keeps the old name after the rename.
                Assert.Empty(TypesOf("Короба"));

                // Yes answers the confirmation that the delete button asks for.
                ui.Answer(DialogResult.Yes);
                ClickBar(editor, "Удалить");
                Assert.Equal(new[] { "Основной" }, project.Templates.Select(x => x.Name));
                Assert.Empty(TypesOf("Сырные"));
                // Deleting removes only the chosen template and its links; the original template's
                // link to type 1 remains.
                Assert.Equal(new[] { 1 }, TypesOf("Основной"));
            }
        }

        /// <summary>
        /// Creates one element of each kind through the toolbar, then moves, restacks, copies,
        /// deletes, cuts, zooms and edits a formula through raised input events and private
        /// handlers.
        /// </summary>
        [Fact]
        public void Elements_AreAdded_Moved_Resized_Restacked_Copied_Deleted_Zoomed_AndTheFormulaEditorRefusesErrors()
        {
            // The SvgSymbols folder beside the model assembly, which the symbol dialog lists. It
            // is created when missing, and the test's file is deleted in finally even when the
            // test fails.
            var symbolsDir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Project).Assembly.CodeBase).LocalPath), "SvgSymbols");
            Directory.CreateDirectory(symbolsDir);
            // A unique name, so Single finds exactly one list item with this text.
            var symbolName = "editor-" + Guid.NewGuid().ToString("N");
            var symbolFile = Path.Combine(symbolsDir, symbolName + ".svg");
            // Its own content: the symbol service keeps one file per content.
            File.WriteAllText(symbolFile, Symbol.Replace("<rect", "<!-- " + symbolName + " --><rect"));
            try
            {
                var services = Services();
                using (var ui = new Ui())
                {
                    var form = MainWindow(services, SaveProject(services));
                    var editor = All<LabelEditorControl>(form).Single();
                    var diagram = editor.DiagramControl;
                    var items = editor.LabelTemplate.Items;

                    // Only the barcode, symbol and shape buttons open dialogs. Each answer is
                    // queued before its click, because the click returns only after its modal
                    // dialog closes.
                    ClickBar(editor, "Текст");
                    ui.Answer(dialog => { Find<ListBox>(dialog, "listBox_Barcodes").SelectedItem = "QRCode"; ClickButton(dialog, "OK"); });
                    ClickBar(editor, "Штрихкод");
                    ClickBar(editor, "Изображение");
                    ui.Answer(dialog => { Find<ListView>(dialog, "listView_Symbols").Items.Cast<ListViewItem>().Single(x => x.Text == symbolName).Selected = true; ClickButton(dialog, "OK"); });
                    ClickBar(editor, "Символы");
                    ui.Answer(dialog => { Find<ListView>(dialog, "listView_Shapes").Items.Cast<ListViewItem>().Single(x => x.Text == "Star5").Selected = true; ClickButton(dialog, "OK"); });
                    ClickBar(editor, "Фигуры");

                    // Six items: the project's original text first, then the five added in click
                    // order.
                    Assert.Equal(new[] { typeof(TextBoxLabel), typeof(TextBoxLabel), typeof(QRCodeBarcodeLabel), typeof(ImageLabel), typeof(SymbolLabel), typeof(ShapeLabel) }, items.Select(x => x.GetType()));
                    Assert.Equal(items, diagram.Items);
                    Assert.Equal("ТЕКСТ1", ((TextBoxLabel)items[1]).Content);
                    var qr = (QRCodeBarcodeLabel)items[2];
                    Assert.True(qr.Width > 0 && qr.Width < 1000 && qr.Height > 0 && qr.Height < 1000);
                    // The symbol label holds the file's exact bytes, including the unique comment.
                    Assert.Equal(File.ReadAllBytes(symbolFile), ((SymbolLabel)items[4]).SymbolData);
                    var star = (ShapeLabel)items[5];
                    Assert.Same(BasicShapes.Star5, ((DiagramShape)star).Shape);
                    // Z-indices run 0 to 5 in insertion order.
                    Assert.Equal(Enumerable.Range(0, 6), items.Select(x => ((IZindex)x).ZIndex));

                    // Dragged 40 right and 30 down (from a free place), made wider in the property sheet, brought to the
                    // front and sent to the back.
                    var text = (TextBoxLabel)items[1];
                    // Positions are set first, so the pressed point lies on this text and not on
                    // the first item.
                    text.X = 300;
                    text.Y = 300;
                    items[0].Y = 500;
                    // Down, move and up at the text's centre, shifted by (40, 30) in diagram
                    // units. Mouse scales the shift by the zoom, so at zoom 1 the text ends at
                    // (300 + 40, 300 + 30).
                    Raise(diagram, "OnMouseDown", Mouse(diagram, text, MouseButtons.Left));
                    Raise(diagram, "OnMouseMove", Mouse(diagram, text, MouseButtons.Left, 1, 40, 30));
                    Raise(diagram, "OnMouseUp", Mouse(diagram, text, MouseButtons.Left, 1, 40, 30));
                    Assert.Equal((340f, 330f), (text.X, text.Y));
                    Assert.Equal(new[] { text }, diagram.SelectedItems);
                    text.Width = 200;
                    // barButtonItem6_ItemClick brings the selection to the front: ZIndex becomes
                    // 6, one past the highest of 0 to 5, and the text becomes last in the diagram.
                    // barButtonItem7_ItemClick then sends it to -1, one below the lowest, and
                    // first.
                    Handler(editor, "barButtonItem6_ItemClick");
                    Assert.Equal(6, text.ZIndex);
                    Assert.Same(text, diagram.Items.Last());
                    Handler(editor, "barButtonItem7_ItemClick");
                    Assert.Equal(-1, text.ZIndex);
                    Assert.Same(text, diagram.Items.First());

                    // Copied and pasted once (a new element at the same place), then the copy deleted after the question.
                    Raise(diagram, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.C));
                    Raise(diagram, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.V));
                    var copy = (TextBoxLabel)items.Last();
                    Assert.NotSame(text, copy);
                    Assert.Equal((text.X, text.Y, text.Formula), (copy.X, copy.Y, copy.Formula));
                    Assert.Equal(new[] { copy }, diagram.SelectedItems);
                    ui.Answer(DialogResult.Yes);
                    // Delete asks first; the queued Yes confirms, and the copy leaves both the
                    // template and the diagram.
                    Raise(diagram, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                    Assert.Equal("Удалить все выделенные элементы?", ui.Messages.Last());
                    Assert.DoesNotContain(copy, items);
                    Assert.DoesNotContain(copy, diagram.Items);

                    // Cut after its font was changed, then pasted: the element comes back with the new font.
                    text.Font = new System.Drawing.Font(text.Font.FontFamily, 20f);
                    diagram.SelectItem(text);
                    Handler(editor, "barButtonItem2_ItemClick");
                    Assert.DoesNotContain(text, items);
                    Handler(editor, "barButtonItem3_ItemClick");
                    Assert.Equal(20f, ((TextBoxLabel)items.Last()).Font.Size);

                    // The wheel zooms in steps of a quarter.
                    Raise(diagram, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 100, 120));
                    Assert.Equal(1.25f, diagram.OptionsView.ZoomFactor);

                    // A double click edits the formula: one with errors is refused, a good one is taken.
                    ui.Answer(dialog => { All<TextBox>(dialog).First().Text = "'abc"; ClickButton(dialog, "OK"); });
                    ui.Answer(DialogResult.OK);
                    ui.Answer(dialog => { All<TextBox>(dialog).First().Text = "'Мир'"; ClickButton(dialog, "OK"); });
                    var messages = ui.Messages.Count;
                    // Aimed at the centre of items[0] at the new zoom of 1.25.
                    Raise(diagram, "OnMouseDoubleClick", Mouse(diagram, items[0], MouseButtons.Left, 2));
                    Assert.Equal(messages + 1, ui.Messages.Count);
                    Assert.Equal("'Мир'", ((TextBoxLabel)items[0]).Formula);
                    Assert.Equal("Мир", ((TextBoxLabel)items[0]).Content);
                }
            }
            finally
            {
                // Removed even on failure, since the folder lies beside the assembly, outside the
                // test's temp folder.
                File.Delete(symbolFile);
            }
        }

        /// <summary>
        /// Drives HistoryManager directly, with no window. It records added items and property
        /// changes, undo and redo restore them, and its view form's list follows the position.
        /// </summary>
        [Fact]
        public void History_UndoesAndRedoesAddedElementsAndPropertyChanges_AndItsWindowListsThem()
        {
            var project = new Project();
            var template = new Template { Name = "Т" };
            var label = new LabelTemplate2024 { Name = "Т_portion", FriendlyName = "Т (Порция)", Width = 58, Height = 60 };
            template.LabelTemplate2024s.Add(label);
            project.Templates.Add(template);
            var history = new HistoryManager();
            // Attached before any change, so every change that follows is recorded.
            history.AttachProject(project, null);
            // The view form's only ListBox mirrors the history. Its SelectedIndex is the last
            // applied entry, and -1 when everything is undone.
            var list = All<ListBox>(history.HistoryViewForm).Single();

            var text = new TextBoxLabel { Formula = "'a'" };
            label.Items.Add(text);
            text.Formula = "'b'";
            // An added item reads "Добавлено: <type>", and a property change reads
            // "<type>.<property>: old → new".
            Assert.Equal(new[] { "Добавлено: TextBoxLabel", "TextBoxLabel.Formula: 'a' → 'b'" }, list.Items.Cast<object>().Select(x => x.ToString()));
            Assert.Equal(1, list.SelectedIndex);

            // The two undos run newest first: the formula goes back to 'a', then the item is
            // removed.
            history.Undo();
            Assert.Equal("'a'", text.Formula);
            history.Undo();
            Assert.Empty(label.Items);
            Assert.False(history.CanUndo);
            Assert.Equal(-1, list.SelectedIndex);
            history.Redo();
            Assert.Same(text, label.Items.Single());
            Assert.Equal(0, list.SelectedIndex);

            // A new change after an undo drops what could have been redone, in the window too.
            label.Items.Add(new ImageLabel());
            Assert.False(history.CanRedo);
            Assert.Equal(new[] { "Добавлено: TextBoxLabel", "Добавлено: ImageLabel" }, list.Items.Cast<object>().Select(x => x.ToString()));
            // Undoing the image leaves only the text, whose formula is still 'a', because the redo
            // of 'b' was dropped.
            history.Undo();
            Assert.Same(text, label.Items.Single());

            // An element brought back by undo goes on being recorded.
            label.Items.Remove(text);
            // The undo puts the same object back. Its change to 'c' is still recorded, so the next
            // undo returns it to 'a'.
            history.Undo();
            text.Formula = "'c'";
            history.Undo();
            Assert.Equal("'a'", text.Formula);

            // A composite mode is undone under its own name.
            var databar = new DatabarStackedBarcodeLabel();
            label.Items.Add(databar);
            databar.CompositeMode = ZintNet.CompositeMode.CCB;
            history.Undo();
            Assert.Equal(ZintNet.CompositeMode.CCA, databar.CompositeMode);
        }

        /// <summary>
        /// The window's Правка menu must undo and redo a barcode added to a template created during
        /// the session.
        /// </summary>
        [Fact]
        public void History_UndoesAndRedoesANewBarcode()
        {
            var services = Services();
            using (var ui = new Ui())
            {
                var form = MainWindow(services, SaveProject(services));
                var editor = All<LabelEditorControl>(form).Single();
                // On a new template's label, which the designer takes after the history.
                ui.Answer(dialog => { Find<TextBox>(dialog, "textBox_Name").Text = "Короба"; ClickButton(dialog, "OK"); });
                ClickBar(editor, "Добавить новый");
                ui.Answer(dialog => { Find<ListBox>(dialog, "listBox_Barcodes").SelectedItem = "QRCode"; ClickButton(dialog, "OK"); });
                ClickBar(editor, "Штрихкод");
                // Read after the barcode is added, from the new template's first label; undo and
                // redo act on this same collection and object.
                var items = editor.LabelTemplate.Items;
                var qr = (QRCodeBarcodeLabel)items.Single();
                ClickMenu(form, "Правка", "Отменить");
                Assert.Empty(items);
                ClickMenu(form, "Правка", "Повторить");
                Assert.Same(qr, items.Single());
            }
        }

        /// <summary>
        /// Checks the project observer's lists, its search and its row selection, and that choosing
        /// a row re-evaluates the text's FIELD formula.
        /// </summary>
        [Fact]
        public void DataBrowser_ListsTheTemplatesProducts_Searches_AndTheChosenRowsRedrawTheLabel()
        {
            var services = Services();
            using (var ui = new Ui())
            {
                var form = MainWindow(services, SaveProject(services));
                form.Show();
                var project = services.GetRequiredService<ICurrentProjectService>().Project;
                var editor = All<LabelEditorControl>(form).Single();
                var observer = editor.ProjectObserver;
                var text = (TextBoxLabel)editor.LabelTemplate.Items.Single();
                string Names(ListView list) => string.Join(", ", list.Items.Cast<ListViewItem>().Select(x => x.Text));

                // Only the products of the template's type, by name.
                Assert.Equal("Кефир 1%, Молоко 3,2%", Names(observer.ListView_products));
                Assert.Equal("Иванов, Петров", Names(Find<ListView>(observer, "listView_operators")));
                Assert.Equal("Ящик", Names(Find<ListView>(observer, "listView_containers")));

                var search = Find<TextBox>(observer, "SearchTextBox");
                search.ForeColor = System.Drawing.Color.Black;
                // Typing "кеф" narrows the list to one product and already makes it the selected
                // product.
                search.Text = "кеф";
                Assert.Equal("Кефир 1%", Names(observer.ListView_products));
                Assert.Equal("Кефир 1%", project.SelectedProduct["Name"]);
                // Selecting the row and pumping lets the posted update reach the label, whose
                // content then shows the product.
                observer.ListView_products.Items[0].Selected = true;
                ui.Pump();
                Assert.Equal("Кефир 1%", project.SelectedProduct["Name"]);
                Assert.Equal("Кефир 1%", text.Content);

                // The formula is switched to the operators table, then the operators tab is opened
                // and the second operator chosen; each step is pumped so its posted work runs.
                text.Formula = "FIELD('Name','ОПЕРАТОРЫ')";
                var tabs = Find<TabControl>(observer, "tabControl");
                tabs.SelectedTab = tabs.TabPages["tabPage_Operator"];
                ui.Pump();
                Find<ListView>(observer, "listView_operators").Items[1].Selected = true;
                ui.Pump();
                Assert.Equal("Петров", project.SelectedOperator["Name"]);
                Assert.Equal("Петров", text.Content);
            }
        }

        /// <summary>
        /// A RefusingLicenseServer rejects the stored credentials. The demo export still writes a
        /// package, while the full export shows the refusal and writes no file.
        /// </summary>
        [Fact]
        public void Export_TheDemoPackageIsWritten_ThePackageWithTokenIsRefusedByTheLicenceServer_AndTheErrorShown()
        {
            using (var server = new RefusingLicenseServer())
            {
                // The licensing address in the configuration points at the refusing server.
                var services = Services(server.BaseUrl);
                // Stored and waited for off this thread, as the project save is.
                System.Threading.Tasks.Task.Run(() => services.GetRequiredService<ICredentialsService>().PutCredentialsAsync(new SpLicCreds { Login = "packer", Password = "secret" }, default)).Wait();
                using (var ui = new Ui())
                {
                    var form = MainWindow(services, SaveProject(services));
                    form.Show();
                    var demo = Path.Combine(m_dir, "demo.spb");
                    // The file dialog's answer is queued before the menu click. SaveAs types the
                    // path into the dialog's editable combo box and presses Save.
                    ui.SaveAs(demo);
                    ClickMenu(form, "Файл", "Экспорт демо SPB...");
                    ui.Pump(() => File.Exists(demo));
                    using (var zip = ZipFile.OpenRead(demo))
                    using (var reader = new StreamReader(zip.GetEntry("project.xml").Open()))
                        Assert.Contains("Кефир 1%", reader.ReadToEnd());

                    var full = Path.Combine(m_dir, "full.spb");
                    ui.SaveAs(full);
                    // OK is queued for the error message box the refused export shows.
                    ui.Answer(DialogResult.OK);
                    ClickMenu(form, "Файл", "Экспорт SPB...");
                    // The export runs asynchronously and reports through a message box, so pumping
                    // stops when the first message is recorded.
                    ui.Pump(() => ui.Messages.Count > 0);
                    Assert.Equal("Неверный логин или пароль для сервера лицензий.", ui.Messages.Single());
                    Assert.False(File.Exists(full));
                    // The server records requests as method and path, so this proves the export
                    // asked it for a token.
                    Assert.Contains("GET /api/token", server.Requests);
                }
            }
        }

        /// <summary>
        /// Answers the modal dialogs that open on this thread, the topmost first, in the order queued: a DialogResult
        /// answers a message box (whose text is kept in Messages; one with no queued answer gets OK), an action
        /// answers any other dialog. Awaited work continues in this thread's queue, run by Pump.
        /// </summary>
        sealed class Ui : IDisposable
        {
            /// <summary>
            /// Ticks every 20 ms on this thread's message loop, and also inside the nested loop a
            /// modal dialog runs, so a dialog opened by a click is answered while the click is
            /// still running.
            /// </summary>
            readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer { Interval = 20 };
            /// <summary>
            /// Both are saved, so Dispose restores this thread's context and the AutoInstall flag
            /// for the next test.
            /// </summary>
            readonly SynchronizationContext m_previous = SynchronizationContext.Current;
            readonly bool m_previousAutoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            /// <summary>
            /// Receives every Post made to this thread's context while Ui is alive; nothing runs
            /// until Pump calls Run.
            /// </summary>
            readonly QueueContext m_context = new QueueContext();
            /// <summary>
            /// A mixed queue of DialogResult and Action&lt;Form&gt;, consumed strictly in order. A
            /// message box takes the head only when it is a DialogResult, and any other dialog only
            /// when it is an action.
            /// </summary>
            readonly Queue<object> m_answers = new Queue<object>();
            /// <summary>
            /// Dialogs already answered, so one that stays open for a few ticks is not answered
            /// twice.
            /// </summary>
            readonly HashSet<Form> m_answered = new HashSet<Form>();

            public Ui()
            {
                // Mono's file dialog opens in the last folder used, or on the desktop when that one is gone, and saves
                // nothing while the folder it shows does not exist.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                // Mono posts WindowsFormsSynchronizationContext work to the thread that first used it.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                // Installed after AutoInstall is turned off, so controls created later do not
                // replace it with a WindowsFormsSynchronizationContext.
                SynchronizationContext.SetSynchronizationContext(m_context);
                m_timer.Tick += (s, e) => AnswerTopmost();
                m_timer.Start();
            }

            /// <summary>
            /// Message box texts in the order shown, plus "unanswered: &lt;type&gt;" for each
            /// dialog that met no matching answer.
            /// </summary>
            public List<string> Messages { get; } = new List<string>();

            public void Answer(DialogResult result) => m_answers.Enqueue(result);

            public void Answer(Action<Form> answer) => m_answers.Enqueue(answer);

            /// <summary>Answers a file dialog with this path.</summary>
            public void SaveAs(string path) => Answer(dialog =>
            {
                // The editable ComboBox of exactly that type, not a subclass, takes the path; then
                // the first button labelled Save or Open is pressed.
                dialog.Controls.OfType<ComboBox>().First(x => x.GetType() == typeof(ComboBox) && x.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.Controls.OfType<Button>().First(x => x.Text == "Save" || x.Text == "Open").PerformClick();
            });

            void AnswerTopmost()
            {
                // A message box first: it opens over the dialog that shows it.
                var dialogs = Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible && !x.InvokeRequired && !m_answered.Contains(x)).ToList();
                // The latest message box in Application.OpenForms if there is one, otherwise the
                // latest of the other dialogs.
                var dialog = dialogs.LastOrDefault(x => MessageText(x) != null) ?? dialogs.LastOrDefault();
                if (dialog == null)
                    return;
                m_answered.Add(dialog);
                if (MessageText(dialog) is string text)
                {
                    Messages.Add(text);
                    // Example: with [Yes, action] queued, a message box takes Yes. With only
                    // [action] queued, the box gets OK and the action waits for the next dialog.
                    dialog.DialogResult = m_answers.Count > 0 && m_answers.Peek() is DialogResult ? (DialogResult)m_answers.Dequeue() : DialogResult.OK;
                    // The dialog under the message box may be answered again.
                    m_answered.RemoveWhere(x => x != dialog);
                }
                else if (m_answers.Count > 0 && m_answers.Peek() is Action<Form> answer)
                {
                    m_answers.Dequeue();
                    // Run after this tick: Mono's timers do not tick while a tick handler waits for a message box.
                    dialog.BeginInvoke((Action)(() => answer(dialog)));
                }
                else
                {
                    // Nobody expected this dialog: it is closed, and the test sees it among the messages.
                    Messages.Add("unanswered: " + dialog.GetType().Name);
                    // Cancel closes it, so the code that opened it continues and the test can fail
                    // on Messages.
                    dialog.DialogResult = DialogResult.Cancel;
                }
            }

            /// <summary>
            /// Forms without a private field of this name give null and are treated as ordinary
            /// dialogs.
            /// </summary>
            static string MessageText(Form dialog) =>
                (string)dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);

            /// <summary>Runs the queued continuations and the window messages until done holds.</summary>
            public void Pump(Func<bool> done = null)
            {
                // Runs at least once: posted work, then window messages, then a 5 ms sleep, until
                // done returns true, and a null done means one pass. After 30 seconds it throws
                // with the messages so far, which shows which dialog blocked.
                var watch = Stopwatch.StartNew();
                do
                {
                    m_context.Run();
                    Application.DoEvents();
                    Thread.Sleep(5);
                    if (watch.Elapsed > TimeSpan.FromSeconds(30))
                        throw new TimeoutException("not done; messages: " + string.Join(" | ", Messages));
                }
                while (!(done?.Invoke() ?? true));
                // A final pass runs work posted by whatever made done true.
                m_context.Run();
                Application.DoEvents();
            }

            public void Dispose()
            {
                // The timer goes first, so no answer fires after the previous context is restored.
                m_timer.Dispose();
                SynchronizationContext.SetSynchronizationContext(m_previous);
                WindowsFormsSynchronizationContext.AutoInstall = m_previousAutoInstall;
            }

            /// <summary>
            /// Never runs work by itself: Post queues it, and Send runs it at once on the calling
            /// thread.
            /// </summary>
            sealed class QueueContext : SynchronizationContext
            {
                /// <summary>
                /// A concurrent queue, because continuations of tasks that finish on pool threads
                /// post here from those threads.
                /// </summary>
                readonly ConcurrentQueue<(SendOrPostCallback, object)> m_queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

                public override void Post(SendOrPostCallback d, object state) => m_queue.Enqueue((d, state));

                public override void Send(SendOrPostCallback d, object state) => d(state);

                /// <summary>
                /// Drains until empty, including work that running items post meanwhile.
                /// </summary>
                public void Run()
                {
                    while (m_queue.TryDequeue(out var work))
                        work.Item1(work.Item2);
                }
            }
        }
    }
}
