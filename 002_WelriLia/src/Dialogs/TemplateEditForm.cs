/*
 * Edits one Template in place. The template's links to product types are kept as rows of the
 * project's Templates table, keyed by the template's name. The constructor checks each product
 * type already linked under the current name, or every type for a new template. OkButton_Click
 * validates the name, deletes the rows under the old name, adds one row per checked type under the
 * new name, and only then writes Name and Identifier. LinkRows calls TemplateHelper.CreateTable
 * before each read of the table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common;
using Common.Label;
using DevExpress.XtraEditors;

namespace WelriLia
{
	/// <summary>
	/// Edits a template's name and identifier and the product types it is printed for (the rows of
	/// the project's Templates table). Nothing is written unless OK is pressed, so a new template
	/// keeps an empty name on cancel.
	/// </summary>
	public class TemplateEditForm : XtraForm
	{
		private readonly Template m_template;
		private readonly Project m_project;
		private readonly TextBox textBox_Name;
		private readonly TextBox textBox_Identifier;
		private readonly CheckedListBox checkedListBox_ProductTypes;

		public TemplateEditForm(Template template, Project project, bool isNew)
		{
			m_template = template;
			m_project = project;

			Text = isNew ? "Новый шаблон" : "Шаблон";
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(420, 420);
			MinimizeBox = false;
			MaximizeBox = false;

			textBox_Name = new TextBox { Name = "textBox_Name", Dock = DockStyle.Top, Text = template.Name ?? string.Empty };
			textBox_Identifier = new TextBox { Name = "textBox_Identifier", Dock = DockStyle.Top, Text = template.Identifier ?? string.Empty };
			checkedListBox_ProductTypes = new CheckedListBox { Name = "checkedListBox_ProductTypes", Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			var fields = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
			// Docked from the last added, so the top field comes last.
			fields.Controls.AddRange(new Control[]
			{
				checkedListBox_ProductTypes,
				new Label { Text = "Типы номенклатуры", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.BottomLeft },
				textBox_Identifier,
				new Label { Text = "Идентификатор", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.BottomLeft },
				textBox_Name,
				new Label { Text = "Наименование", Dock = DockStyle.Top, Height = 20 },
			});

			var okButton = new Button { Text = "OK", Width = 90 };
			var cancelButton = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			okButton.Click += OkButton_Click;
			Controls.Add(fields);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;

			// A new template is offered for every product type, as TemplateHelper links an
			// unlinked template.
			var productTypes = m_project.DataSet.Tables[Project.ProductTypesTableName];
			// Without a product types table the list stays empty, and OK writes no link rows.
			if (productTypes != null)
			{
				// Deleted rows are skipped because reading a field of a deleted DataRow throws.
				foreach (DataRow row in productTypes.Rows.OfType<DataRow>().Where(x => x.RowState != DataRowState.Deleted))
				{
					var id = row[Project.ProductsTypeTable_IdFieldName];
					// Equals compares the boxed ids by value, so an int 5 matches an int 5 but not
					// a long 5. LinkRows runs again for every product type row.
					checkedListBox_ProductTypes.Items.Add(new ProductTypeItem(row), isNew || LinkRows(template.Name).Any(x => Equals(x[Project.TemplatesTable_IdProductTypeFieldName], id)));
				}
			}
		}

		private DataRow[] LinkRows(string templateName)
		{
			TemplateHelper.CreateTable(m_project);
			// Equals on the boxed values means a null templateName never matches a DBNull name
			// cell, so a template without a name finds no links.
			return m_project.DataSet.Tables[Project.TemplatesTableName].Rows.OfType<DataRow>()
				.Where(x => x.RowState != DataRowState.Deleted && Equals(x["Name"], templateName)).ToArray();
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			var name = textBox_Name.Text.Trim();
			// The name is trimmed first, so a name of only spaces counts as empty.
			if (string.IsNullOrEmpty(name))
			{
				XtraMessageBox.Show(this, "Введите наименование шаблона", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The edited template is excluded by reference. The comparison is ordinal and
			// case-sensitive, so Box and box may both exist.
			if (m_project.Templates.Any(x => x != m_template && x.Name == name))
			{
				XtraMessageBox.Show(this, "Шаблон с таким наименованием уже есть", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The links are rewritten under the (possibly new) name.
			foreach (var row in LinkRows(m_template.Name))
			{
				// Rows added since the last AcceptChanges are removed outright; the others are
				// marked Deleted.
				row.Delete();
			}
			var table = m_project.DataSet.Tables[Project.TemplatesTableName];
			foreach (ProductTypeItem item in checkedListBox_ProductTypes.CheckedItems)
			{
				// One row is added per checked type, all carrying the new name; for example, three
				// checked types give three rows.
				var row = table.NewRow();
				row["Name"] = name;
				row[Project.TemplatesTable_IdProductTypeFieldName] = item.Row[Project.ProductsTypeTable_IdFieldName];
				table.Rows.Add(row);
			}
			// The template is written last so that its old name stays available to LinkRows above.
			m_template.Name = name;
			// The identifier is trimmed and may be empty; unlike the name, it is not checked.
			m_template.Identifier = textBox_Identifier.Text.Trim();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Wraps a product type row so that the CheckedListBox shows its name and OK can read its
		/// id back.
		/// </summary>
		private class ProductTypeItem
		{
			public ProductTypeItem(DataRow row)
			{
				Row = row;
			}

			public DataRow Row { get; }

			/// <summary>
			/// A DBNull name cell shows as an empty string.
			/// </summary>
			public override string ToString() => Row[Project.ProductsTypeTable_NameFieldName].ToString();
		}
	}
}
