/*
 * Builds a formula editing dialog entirely in code. The constructor fills one list with a snippet
 * for each formula function and, when a project is given, a VARIABLE, COUNTER or DVAR call for
 * each of its items. Selecting an entry shows its description, and a double click inserts its
 * snippet at the caret, replacing any selected text. OK closes the dialog only if the text parses
 * with NCalc and the compile options find no prohibited token; otherwise an error box is shown and
 * the dialog stays open. Callers read Formula once the dialog returns OK.
 */
namespace Common.Formula.FormulaEditor
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using NCalc;

    /// <summary>
    /// Dialog for editing a formula: the text, the list of functions (a double click inserts the example) and the
    /// variables, counters and dynamic variables of the project. OK is accepted only for a formula that parses and
    /// uses none of the prohibited tokens.
    /// </summary>
    public class XtraFormulaEditorForm : XtraForm
    {
        /// <summary>
        /// Decides which tokens OK rejects and stays fixed for the life of the dialog.
        /// </summary>
        private readonly CompileOptions m_compileOptions;
        private readonly TextBox m_formulaTextBox;
        private readonly ListBox m_itemsListBox;
        private readonly Label m_descriptionLabel;

        public XtraFormulaEditorForm(Project project, string formula)
            : this(project, formula, CompileOptions.None)
        {
        }

        public XtraFormulaEditorForm(Project project, string formula, CompileOptions compileOptions)
        {
            // A null argument falls back to None, so OkButton_Click can use the field without a
            // check.
            m_compileOptions = compileOptions ?? CompileOptions.None;

            Text = "Редактор формулы";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(640, 420);
            MinimizeBox = false;
            MaximizeBox = false;

            // The text box is the only store of the edited formula; a null initial formula becomes
            // empty text, so Formula is never null.
            m_formulaTextBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Top, Height = 120, Text = formula ?? string.Empty };
            m_itemsListBox = new ListBox { Dock = DockStyle.Fill };
            m_descriptionLabel = new Label { Dock = DockStyle.Bottom, Height = 48 };
            var okButton = new Button { Text = "OK", Width = 90 };
            // Only Cancel carries a DialogResult; OK has none so that its click handler can refuse
            // to close the dialog.
            var cancelButton = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(cancelButton);
            // Right-to-left flow puts the first added control rightmost, so Cancel ends up to the
            // right of OK.
            buttons.Controls.Add(okButton);

            foreach (var function in Functions.AllFunctions.OrderBy(x => x.Name))
            {
                // A function's first example is inserted as written; a function F with no example
                // gets "F()".
                m_itemsListBox.Items.Add(new Item(function.Examples.FirstOrDefault() ?? function.Name + "()", function.Description));
            }
            if (project != null)
            {
                // The set names are the constants Resolver switches on, so an inserted VARIABLE or
                // COUNTER call is looked up in the same collection it was listed from.
                AddVariables(project.PortionVariables, Project.ProductSetName);
                AddVariables(project.BoxVariables, Project.BoxSetName);
                AddVariables(project.ContainterVariables, Project.ContainterSetName);
                AddVariables(project.OperatorVariables, Project.OperatorSetName);
                AddVariables(project.UserRequestVariables, Project.UserRequestSetName);
                AddVariables(project.SystemVariables, Project.SystemSetName);
                AddCounters(project.ProductCounters, Project.ProductSetName);
                AddCounters(project.BoxCounters, Project.BoxSetName);
                AddCounters(project.ContainterCounters, Project.ContainterSetName);
                AddCounters(project.OperatorCounters, Project.OperatorSetName);
                AddCounters(project.UserCounters, Project.UserRequestSetName);
                foreach (var dynamicVariable in project.DynamicVariables)
                {
                    // DVAR takes only the name, matching Resolver.ResolveDynamicVariable, which
                    // searches one flat list.
                    m_itemsListBox.Items.Add(new Item($"DVAR('{dynamicVariable.Name}')", "Динамическая переменная"));
                }
            }

            // SelectedItem is null when nothing is selected, which clears the label.
            m_itemsListBox.SelectedIndexChanged += (s, e) => m_descriptionLabel.Text = (m_itemsListBox.SelectedItem as Item)?.Description;
            m_itemsListBox.DoubleClick += (s, e) =>
            {
                if (m_itemsListBox.SelectedItem is Item item)
                {
                    // SelectedText replaces the current selection, or inserts at the caret when
                    // nothing is selected.
                    m_formulaTextBox.SelectedText = item.Text;
                    m_formulaTextBox.Focus();
                }
            };
            okButton.Click += OkButton_Click;

            // Docking runs from the last added control backwards: the buttons take the bottom
            // edge, the text box the top, the label the bottom above the buttons, and the list,
            // added first, fills what remains.
            Controls.Add(m_itemsListBox);
            Controls.Add(m_descriptionLabel);
            Controls.Add(m_formulaTextBox);
            Controls.Add(buttons);
            // Enter runs OK's click handler with its checks, and Escape closes the dialog as
            // Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The edited formula.
        /// </summary>
        public string Formula => m_formulaTextBox.Text;

        private void AddVariables(System.Collections.Generic.IEnumerable<Variable> variables, string setName)
        {
            foreach (var variable in variables)
            {
                m_itemsListBox.Items.Add(new Item($"VARIABLE('{setName}','{variable.Name}')", "Переменная"));
            }
        }

        private void AddCounters(System.Collections.Generic.IEnumerable<Counter> counters, string setName)
        {
            foreach (var counter in counters)
            {
                m_itemsListBox.Items.Add(new Item($"COUNTER('{setName}','{counter.Name}')", "Счетчик"));
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Only parsing is checked here; nothing is evaluated, so names inside VARIABLE,
            // COUNTER or DVAR are not looked up at this point.
            var expression = new Expression(Formula);
            if (expression.HasErrors())
            {
                XtraMessageBox.Show(this, expression.Error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The tokens are materialized once so that the count and the message come from the
            // same enumeration.
            var prohibited = m_compileOptions.FindProhibitedTokens(Formula).ToList();
            if (prohibited.Count != 0)
            {
                XtraMessageBox.Show(this, "Недопустимо в этой формуле: " + string.Join(", ", prohibited), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// ToString returns Text, so the list box displays the snippet itself.
        /// </summary>
        private class Item
        {
            public Item(string text, string description)
            {
                Text = text;
                Description = description;
            }

            public string Text { get; }

            public string Description { get; }

            public override string ToString() => Text;
        }
    }
}
