/*
 * Holds one open Project and attaches it, always through AttachProject, to the four editor tabs,
 * the static formula resolvers, the shared undo history and the current project service. Menu
 * items and Ctrl shortcuts call the same methods. Creating and opening a project ask
 * ConfirmDiscardChangesAsync first, saving goes through the saving service, and exporting
 * validates the project, builds the package bytes and writes them to the chosen file. The title
 * follows the project's file name and unsaved state through its PropertyChanged event. Closing
 * with unsaved changes is cancelled, the user is asked, and the close is repeated once they agree.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common;
using Common.Fonts;
using Common.Labels;
using DevExpress.XtraBars.FluentDesignSystem;
using DevExpress.XtraEditors;
using FluentResults;
using Microsoft.Extensions.DependencyInjection;
using SimplePacking.DataBase;
using SimplePacking.DataBase.HonestSignControls;
using SimplePacking.History;
using SimplePacking.ImportExport;
using SimplePacking.Model.Common.Services.DataPackage;
using SimplePacking.Model.Common.Services.ForProject;
using SimplePacking.Model.Editor.Services.ForProject;
using SimplePacking.Presenter.Editor;
using SimplePacking.Presenter.Editor.ErrorHandling;
using SimplePacking.Presenter.Editor.LicenseManagement;
using SimplePacking.Presenter.Editor.Settings;
using SimplePacking.Utils;
using WelriLia;

namespace SimplePacking
{
	/// <summary>
	/// The editor's main window: the label designer, the database tables, the variables and counters
	/// and the marking codes of the open project, one tab each; the menu opens, saves and exports the
	/// project and opens the editor's dialogs.
	/// </summary>
	public class FluentMainForm : FluentDesignForm
	{
		/// <summary>
		/// Shared by the open and save dialogs: project files first, any file second.
		/// </summary>
		private const string ProjectFilter = "Проект SimplePacking (*.sppa)|*.sppa|Все файлы (*.*)|*.*";

		/// <summary>
		/// Undo/redo of the open project; the label views record their edits here.
		/// </summary>
		public static HistoryManager HistoryManager { get; } = new HistoryManager();

		/// <summary>
		/// Resolved once in the constructor; GetRequiredService throws for a missing registration,
		/// so the window can't be built without these services.
		/// </summary>
		private readonly IFontsService m_fontsService;
		/// <summary>
		/// Created per window and handed to the label editor again with every attached project.
		/// </summary>
		private readonly SvgSymbolsService m_svgSymbolsService = new SvgSymbolsService("SimplePacking");
		private readonly ICurrentProjectService m_currentProjectService;
		private readonly IProjectSavingService m_projectSavingService;
		private readonly ISpbCreator m_spbCreator;
		private readonly IPresentersFactory m_presentersFactory;
		/// <summary>
		/// Consulted in OnKeyDown; the constructor fills it with the Ctrl shortcuts.
		/// </summary>
		private readonly ShortCutsManager m_shortCutsManager = new ShortCutsManager();

		private readonly LabelEditorControl m_labelEditorControl = new LabelEditorControl { Dock = DockStyle.Fill };
		private readonly DatabaseEditorControl m_databaseEditorControl = new DatabaseEditorControl { Dock = DockStyle.Fill };
		private readonly VariableAndCounterEditorControl m_variableEditorControl = new VariableAndCounterEditorControl { Dock = DockStyle.Fill };
		private readonly MarkingCodesControl m_markingCodesControl = new MarkingCodesControl { Dock = DockStyle.Fill };
		private readonly ListBox m_variableSetsListBox = new ListBox { Dock = DockStyle.Left, Width = 200, IntegralHeight = false };
		private readonly TabControl m_tabControl = new TabControl { Dock = DockStyle.Fill };
		private readonly ToolStripMenuItem m_undoMenuItem;
		private readonly ToolStripMenuItem m_redoMenuItem;

		/// <summary>
		/// Never null after the constructor; AttachProject is the only place it changes.
		/// </summary>
		private Project m_project;
		/// <summary>
		/// Becomes true once the unsaved-changes question was answered in favour of closing, so the
		/// repeated Close is let through.
		/// </summary>
		private bool m_closing;

		public FluentMainForm(IServiceProvider serviceProvider, string fileName = null)
		{
			m_fontsService = serviceProvider.GetRequiredService<IFontsService>();
			m_currentProjectService = serviceProvider.GetRequiredService<ICurrentProjectService>();
			m_projectSavingService = serviceProvider.GetRequiredService<IProjectSavingService>();
			m_spbCreator = serviceProvider.GetRequiredService<ISpbCreator>();
			m_presentersFactory = serviceProvider.GetRequiredService<IPresentersFactory>();

			Text = "SimplePacking";
			Size = new Size(1280, 800);
			StartPosition = FormStartPosition.CenterScreen;
			// Lets the form see keys before the focused child control, so OnKeyDown can catch the
			// shortcuts anywhere in the window.
			KeyPreview = true;

			var menu = new MenuStrip();
			var fileMenu = new ToolStripMenuItem("Файл");
			// ShortcutKeyDisplayString only shows the key text; the keys themselves are handled by
			// m_shortCutsManager.
			fileMenu.DropDownItems.Add(MenuItem("Создать", "Ctrl+N", (s, e) => NewProject()));
			fileMenu.DropDownItems.Add(MenuItem("Открыть...", "Ctrl+O", (s, e) => OpenProject()));
			// The bool result of saving is dropped; the menu does nothing further when the dialog
			// was cancelled.
			fileMenu.DropDownItems.Add(MenuItem("Сохранить", "Ctrl+S", async (s, e) => await SaveProjectAsync(false)));
			fileMenu.DropDownItems.Add(MenuItem("Сохранить как...", null, async (s, e) => await SaveProjectAsync(true)));
			fileMenu.DropDownItems.Add(new ToolStripSeparator());
			fileMenu.DropDownItems.Add(MenuItem("Импорт данных...", null, (s, e) => ImportData()));
			fileMenu.DropDownItems.Add(MenuItem("Экспорт SPB...", null, async (s, e) => await ExportSpbAsync(false)));
			fileMenu.DropDownItems.Add(MenuItem("Экспорт демо SPB...", null, async (s, e) => await ExportSpbAsync(true)));
			fileMenu.DropDownItems.Add(new ToolStripSeparator());
			fileMenu.DropDownItems.Add(MenuItem("Выход", null, (s, e) => Close()));
			var editMenu = new ToolStripMenuItem("Правка");
			// HistoryManager is static, so Undo and Redo act on whatever project is attached at
			// the time.
			m_undoMenuItem = MenuItem("Отменить", "Ctrl+Z", (s, e) => HistoryManager.Undo());
			m_redoMenuItem = MenuItem("Повторить", "Ctrl+Y", (s, e) => HistoryManager.Redo());
			editMenu.DropDownItems.Add(m_undoMenuItem);
			editMenu.DropDownItems.Add(m_redoMenuItem);
			editMenu.DropDownItems.Add(MenuItem("История изменений", null, (s, e) => ShowHistory()));
			var projectMenu = new ToolStripMenuItem("Проект");
			// Each click creates a fresh presenter from the factory and awaits its run.
			projectMenu.DropDownItems.Add(MenuItem("Настройки проекта...", null, async (s, e) => await m_presentersFactory.CreatePresenter<IProjectSettingsPresenter>().RunAsync()));
			projectMenu.DropDownItems.Add(MenuItem("Проверить проект", null, (s, e) =>
			{
				// Problems are shown by ValidateProject's own dialog; this message appears only
				// when there are none.
				if (ValidateProject())
					XtraMessageBox.Show(this, "Ошибок не найдено", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}));
			var serviceMenu = new ToolStripMenuItem("Сервис");
			serviceMenu.DropDownItems.Add(MenuItem("Настройки...", null, async (s, e) => await m_presentersFactory.CreatePresenter<ISettingsPresenter>().RunAsync()));
			serviceMenu.DropDownItems.Add(MenuItem("Лицензии...", null, async (s, e) => await m_presentersFactory.CreatePresenter<ILicenseManagementPresenter>().RunAsync()));
			serviceMenu.DropDownItems.Add(MenuItem("О программе...", null, async (s, e) => await m_presentersFactory.CreatePresenter<IAboutPresenter>().RunAsync()));
			menu.Items.AddRange(new ToolStripItem[] { fileMenu, editMenu, projectMenu, serviceMenu });

			// Ctrl+S saves in place without a dialog unless the project has no file name yet; Save
			// as has no key.
			m_shortCutsManager
				.RegisterShortCut(new ShortCut(Keys.Control | Keys.N, NewProject))
				.RegisterShortCut(new ShortCut(Keys.Control | Keys.O, OpenProject))
				.RegisterShortCut(new ShortCut(Keys.Control | Keys.S, async () => await SaveProjectAsync(false)))
				.RegisterShortCut(new ShortCut(Keys.Control | Keys.Z, HistoryManager.Undo))
				.RegisterShortCut(new ShortCut(Keys.Control | Keys.Y, HistoryManager.Redo));

			// The database page shows one table at a time.
			var tablesStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
			AddTableButton(tablesStrip, "Номенклатура", DatabaseEditorControl.ProductsTableIdx);
			AddTableButton(tablesStrip, "Типы номенклатуры", DatabaseEditorControl.ProductTypesTableIdx);
			AddTableButton(tablesStrip, "Тара", DatabaseEditorControl.TaraTableIdx);
			AddTableButton(tablesStrip, "Операторы", DatabaseEditorControl.OperatorsTableIdx);
			AddTableButton(tablesStrip, "Журнал", DatabaseEditorControl.JournalTableIdx);

			m_variableSetsListBox.SelectedIndexChanged += (s, e) => AttachVariableSet();

			AddPage("Этикетки", m_labelEditorControl);
			AddPage("База данных", m_databaseEditorControl, tablesStrip);
			AddPage("Переменные и счетчики", m_variableEditorControl, m_variableSetsListBox);
			AddPage("Коды маркировки", m_markingCodesControl);
			Controls.Add(m_tabControl);
			// Added after the tab control, so the menu takes the top edge first and the tabs fill
			// what remains.
			Controls.Add(menu);
			MainMenuStrip = menu;

			// The Enabled states of Undo and Redo follow every history change.
			HistoryManager.PropertyChanged += (s, e) => UpdateUndoRedo();

			// A file that fails to load shows its error and yields null, so the window then starts
			// with an empty project instead.
			var project = fileName == null ? new Project() : LoadProject(fileName);
			AttachProject(project ?? new Project());
		}

		private static ToolStripMenuItem MenuItem(string text, string shortCut, EventHandler onClick)
		{
			var item = new ToolStripMenuItem(text, null, onClick);
			if (shortCut != null)
				item.ShortcutKeyDisplayString = shortCut;
			return item;
		}

		private void AddTableButton(ToolStrip strip, string text, int tableIndex)
		{
			strip.Items.Add(new ToolStripButton(text, null, (s, e) => m_databaseEditorControl.CurrentTableIndex = tableIndex));
		}

		private void AddPage(string text, params Control[] controls)
		{
			var page = new TabPage(text);
			// Docked controls are laid out from the last added, so the filling one goes first.
			page.Controls.AddRange(controls);
			m_tabControl.TabPages.Add(page);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// A handled shortcut is also suppressed, so the focused control does not get the same
			// key as input.
			if (m_shortCutsManager.Process(e))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// With unsaved changes the closing waits for the question (and the saving) first.
		/// </summary>
		protected override async void OnFormClosing(FormClosingEventArgs e)
		{
			// Passes through when the close was already confirmed, already cancelled elsewhere, or
			// nothing is unsaved.
			if (m_closing || e.Cancel || !m_project.HasChanges)
			{
				base.OnFormClosing(e);
				return;
			}
			// The override is async void, so it returns to WinForms at the first await; cancelling
			// before that keeps the window open while the question is answered.
			e.Cancel = true;
			base.OnFormClosing(e);
			if (await ConfirmDiscardChangesAsync())
			{
				// Set before Close so the repeated call passes straight through instead of asking
				// again.
				m_closing = true;
				Close();
			}
		}

		private void UpdateUndoRedo()
		{
			m_undoMenuItem.Enabled = HistoryManager.CanUndo;
			m_redoMenuItem.Enabled = HistoryManager.CanRedo;
		}

		/// <summary>
		/// Sets the project going in every control, the history and the current project service.
		/// </summary>
		private void AttachProject(Project project)
		{
			// Unsubscribed so a replaced project can no longer change this window's title.
			if (m_project != null)
				m_project.PropertyChanged -= Project_PropertyChanged;
			m_project = project;
			m_currentProjectService.Project = project;
			// The formulas of the labels read the selected rows, variables and codes of this project.
			var resolver = new Resolver(project);
			// The formula functions hold static resolvers; all four are replaced by one Resolver
			// of the new project, so formulas read only from the attached project.
			Common.Formula.Functions.SetFieldResolver(resolver);
			Common.Formula.Functions.SetVariableResolver(resolver);
			Common.Formula.Functions.SetWeightResolver(resolver);
			Common.Formula.Functions.SetCRPTResolver(resolver);
			m_labelEditorControl.AttactProject(project, m_fontsService, m_svgSymbolsService);
			m_databaseEditorControl.AttachProject(project);
			m_markingCodesControl.AttachProject(project);

			m_variableSetsListBox.Items.Clear();
			m_variableSetsListBox.Items.AddRange(new object[]
			{
				new VariableSet("Переменные порции", project.PortionVariables),
				new VariableSet("Переменные ящика", project.BoxVariables),
				new VariableSet("Переменные поддона", project.ContainterVariables),
				new VariableSet("Переменные оператора", project.OperatorVariables),
				new VariableSet("Запрос пользователя", project.UserRequestVariables),
				new VariableSet("Счетчики порций", project.ProductCounters),
				new VariableSet("Счетчики ящиков", project.BoxCounters),
				new VariableSet("Счетчики поддонов", project.ContainterCounters),
				new VariableSet("Счетчики операторов", project.OperatorCounters),
				new VariableSet("Счетчики пользователя", project.UserCounters),
				new VariableSet("Динамические переменные", project.DynamicVariables),
			});
			// Clearing the items left no selection, so setting index 0 raises SelectedIndexChanged
			// and the variables tab opens on the portion variables.
			m_variableSetsListBox.SelectedIndex = 0;

			// The history follows the new project and the data set notifications that the database
			// control hands out.
			HistoryManager.AttachProject(project, m_databaseEditorControl.DataSetChangedNotifier);
			m_project.PropertyChanged += Project_PropertyChanged;
			UpdateTitle();
		}

		private void AttachVariableSet()
		{
			if (!(m_variableSetsListBox.SelectedItem is VariableSet set))
				return;
			// Chooses the editor overload by the collection's element type; a collection of any
			// other type attaches nothing.
			switch (set.Collection)
			{
				case ObservableCollection<Variable> variables:
					// The fixed minimum and maximum weight variables belong to the portion.
					m_variableEditorControl.AllowMinMaxVariables = variables == m_project.PortionVariables;
					m_variableEditorControl.AttachCollection(variables, m_project);
					break;
				case ObservableCollection<Counter> counters:
					m_variableEditorControl.AttachCollection(counters);
					break;
				case ObservableCollection<DynamicVariable> dynamicVariables:
					m_variableEditorControl.AttachCollection(dynamicVariables);
					break;
			}
		}

		private void Project_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only these three properties affect the title; other changes are ignored.
			if (e.PropertyName == nameof(Project.HasChanges) || e.PropertyName == nameof(Project.FileName) || e.PropertyName == nameof(Project.Name))
				UpdateTitle();
		}

		private void UpdateTitle()
		{
			// For a project saved as box.sppa with unsaved changes the title reads SimplePacking -
			// box.sppa *; a project without a file name shows Новый проект.
			var name = string.IsNullOrEmpty(m_project.FileName) ? "Новый проект" : Path.GetFileName(m_project.FileName);
			Text = $"SimplePacking - {name}{(m_project.HasChanges ? " *" : string.Empty)}";
		}

		/// <summary>
		/// True when there is nothing unsaved, the user saved it, or chose to drop it.
		/// </summary>
		private async Task<bool> ConfirmDiscardChangesAsync()
		{
			if (!m_project.HasChanges)
				return true;
			var answer = XtraMessageBox.Show(this, "Сохранить изменения в проекте?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			// Yes returns whatever the save returns, so cancelling its file dialog also cancels
			// the action; No returns true and Cancel returns false.
			if (answer == DialogResult.Yes)
				return await SaveProjectAsync(false);
			return answer == DialogResult.No;
		}

		private async void NewProject()
		{
			if (await ConfirmDiscardChangesAsync())
				AttachProject(new Project());
		}

		private async void OpenProject()
		{
			// Cancel on the save question ends here, before the file dialog opens.
			if (!await ConfirmDiscardChangesAsync())
				return;
			using (var dlg = new OpenFileDialog { Filter = ProjectFilter })
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				var project = LoadProject(dlg.FileName);
				// A failed load has already shown its message; the current project then stays
				// attached.
				if (project != null)
					AttachProject(project);
			}
		}

		private Project LoadProject(string fileName)
		{
			var project = new Project();
			try
			{
				// Load tells whether it installed fonts of the project; a file it can't read throws.
				project.Load(fileName, m_fontsService);
				return project;
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}

		/// <summary>
		/// A project without a file name, or saveAs, asks where to save it. False when the user cancelled.
		/// </summary>
		private async Task<bool> SaveProjectAsync(bool saveAs)
		{
			var fileName = m_project.FileName;
			// Save as, or a project never saved, asks for a path; the dialog starts with the
			// current file's name, or empty for a new project.
			if (saveAs || string.IsNullOrEmpty(fileName))
			{
				using (var dlg = new SaveFileDialog { Filter = ProjectFilter, DefaultExt = "sppa", FileName = Path.GetFileName(fileName ?? string.Empty) })
				{
					if (dlg.ShowDialog(this) != DialogResult.OK)
						return false;
					fileName = dlg.FileName;
				}
			}
			using (UsingDisabledForm.Do(this))
			{
				// Passed CancellationToken.None, so a started save runs to its end; the title and
				// true follow only once it has finished.
				await m_projectSavingService.SaveProjectToFileAsync(m_project, fileName, CancellationToken.None);
			}
			UpdateTitle();
			return true;
		}

		private void ImportData()
		{
			using (var dlg = new OpenFileDialog { Filter = "Данные (*.xlsx;*.xls;*.csv;*.xml)|*.xlsx;*.xls;*.csv;*.xml|Все файлы (*.*)|*.*" })
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				// The import form receives the chosen file and the attached project, and is
				// disposed once its modal run ends.
				using (var form = new ImportForm(dlg.FileName, m_project))
				{
					form.ShowDialog(this);
				}
			}
		}

		/// <summary>
		/// Lists the project's issues; true when there are none or the user chose to go on.
		/// </summary>
		private bool ValidateProject()
		{
			var issues = ProjectValidator.Validate(m_project);
			if (issues.Count == 0)
				return true;
			using (var dlg = new ValidationIssuesDialog(issues))
			{
				// Yes is the only answer that lets the caller go on.
				return dlg.ShowDialog(this) == DialogResult.Yes;
			}
		}

		/// <summary>
		/// Writes the package for the marking program: the demo one without, the full one with the
		/// signing token of the licence server.
		/// </summary>
		private async Task ExportSpbAsync(bool demo)
		{
			// Issues shown by the validator stop the export unless the user chose to go on.
			if (!ValidateProject())
				return;
			using (var dlg = new SaveFileDialog { Filter = "Пакет SimplePacking (*.spb)|*.spb", DefaultExt = "spb" })
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				Result<byte[]> result;
				using (UsingDisabledForm.Do(this))
				{
					result = demo
						? await m_spbCreator.CreateSbpDemoAsync(m_project, CancellationToken.None)
						: await m_spbCreator.CreateSbpAsync(m_project, CancellationToken.None);
				}
				// On failure the errors are turned into a title and a message, and no file is
				// written.
				if (result.IsFailed)
				{
					var error = ErrorTranslator.Translate(result.Errors);
					XtraMessageBox.Show(this, error.Message, error.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// Written only after a successful build, with exactly the returned bytes.
				File.WriteAllBytes(dlg.FileName, result.Value);
			}
		}

		private void ShowHistory()
		{
			// There is one history window, owned by the HistoryManager; a hidden one is shown
			// again and a visible one is only brought forward.
			var form = HistoryManager.HistoryViewForm;
			if (form.Visible)
				form.Activate();
			else
				form.Show(this);
		}

		/// <summary>
		/// Pairs a caption with one of the project's collections; ToString supplies the list box
		/// text, and AttachVariableSet matches Collection by its type.
		/// </summary>
		private class VariableSet
		{
			public VariableSet(string caption, IList collection)
			{
				Caption = caption;
				Collection = collection;
			}

			public string Caption { get; }

			public IList Collection { get; }

			public override string ToString() => Caption;
		}
	}
}
