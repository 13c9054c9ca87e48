/*
 * A dialog that edits the project's shift settings. The three tara choices stay in combo boxes and
 * reach the project only on OK. Each numeric variable and counter gets an edit control built from
 * that object. Any combo or edit-control change sets IsUpdated, and the caller can read it after
 * the dialog closes, even after Cancel. OK assigns the taras, saves state when a saver was passed,
 * and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common;
using DevExpress.XtraEditors;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Settings of the working shift: the tara of portion, box and pallet, the numeric variables and
    /// the counters of the project. OK keeps the changes (and saves the state); IsUpdated tells whether
    /// anything was changed.
    /// </summary>
    public class WorkTimeSettingsFormEx : XtraForm
    {
        private readonly Project m_project;
        private readonly StateSaver m_stateSaver;
        private readonly ComboBox m_portionTara;
        private readonly ComboBox m_boxTara;
        private readonly ComboBox m_palletTara;

        public bool IsUpdated { get; private set; }

        public WorkTimeSettingsFormEx(Project project, StateSaver stateSaver)
        {
            m_project = project;
            m_stateSaver = stateSaver;

            Text = "Переменные и счетчики";
            ClientSize = new Size(840, 600);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            // The button panel is added later, so it is docked first; the fill panel then takes
            // only the space above it.
            var panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 60 };
            var ok = new SimpleButton { Text = "OK", Location = new Point(560, 10), Size = new Size(130, 40) };
            var cancel = new SimpleButton { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(700, 10), Size = new Size(130, 40) };
            ok.Click += Ok_Click;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(panel);
            Controls.Add(buttons);
            CancelButton = cancel;

            // Three tara rows of 34 pixels take y from 10 to 112; after that, each edit control
            // adds its own height.
            int y = 10;
            m_portionTara = AddTara(panel, "Тара порции", m_project.SelectedPortionTara, ref y);
            m_boxTara = AddTara(panel, "Тара ящика", m_project.SelectedBoxTara, ref y);
            m_palletTara = AddTara(panel, "Тара палеты", m_project.SelectedContainerTara, ref y);

            // Only NumericVariable instances from the five lists get an editor; other kinds of
            // variable are skipped.
            var variables = new[] { m_project.PortionVariables, m_project.BoxVariables, m_project.ContainterVariables,
                m_project.OperatorVariables, m_project.UserRequestVariables }.SelectMany(x => x).OfType<NumericVariable>();
            foreach (var variable in variables)
            {
                var control = new VariableEditControl(variable) { Location = new Point(0, y) };
                control.PropertyChanged += Control_PropertyChanged;
                panel.Controls.Add(control);
                y += control.Height;
            }

            // Every counter from the five lists is shown, in list order.
            var counters = new[] { m_project.ProductCounters, m_project.BoxCounters, m_project.ContainterCounters,
                m_project.OperatorCounters, m_project.UserCounters }.SelectMany(x => x);
            foreach (var counter in counters)
            {
                var control = new CounterEditControl(counter) { Location = new Point(0, y) };
                control.PropertyChanged += Control_PropertyChanged;
                panel.Controls.Add(control);
                y += control.Height;
            }
        }

        /// <summary>
        /// Builds one labelled drop-down holding all containers, preceded by a first item with Id
        /// -1 and no DataRow. The row equal to selected is preselected; otherwise the first item
        /// is.
        /// </summary>
        private ComboBox AddTara(Panel panel, string caption, DataRow selected, ref int y)
        {
            panel.Controls.Add(new Label { Text = caption, Location = new Point(10, y + 4), Size = new Size(200, 24) });
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(220, y), Size = new Size(400, 24) };
            comboBox.Items.Add(new CommonItemComboBoxItem { Id = -1, Name = "(по номенклатуре)" });
            foreach (DataRow row in m_project.DataSet.Tables["Containers"].Rows)
            {
                var item = new CommonItemComboBoxItem { Id = Convert.ToInt32(row["Id"]), Name = Convert.ToString(row["Name"]), DataRow = row };
                comboBox.Items.Add(item);
                // This is a reference comparison, so selected must be the very DataRow from the
                // Containers table; a null selected matches nothing.
                if (row == selected)
                    comboBox.SelectedItem = item;
            }
            if (comboBox.SelectedIndex < 0)
                comboBox.SelectedIndex = 0;
            // The handler is attached after the initial selection, so preselecting does not set
            // IsUpdated.
            comboBox.SelectedIndexChanged += (s, e) => IsUpdated = true;
            panel.Controls.Add(comboBox);
            y += 34;
            return comboBox;
        }

        private void Control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsUpdated = true;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // The first item has no DataRow, so choosing it stores null; for the portion tara,
            // ProductsModeControl then falls back to the product's IdContainerPortion container.
            m_project.SelectedPortionTara = ((CommonItemComboBoxItem)m_portionTara.SelectedItem).DataRow;
            m_project.SelectedBoxTara = ((CommonItemComboBoxItem)m_boxTara.SelectedItem).DataRow;
            m_project.SelectedContainerTara = ((CommonItemComboBoxItem)m_palletTara.SelectedItem).DataRow;
            // State is saved on OK even when nothing changed.
            m_stateSaver?.SaveState();
            DialogResult = DialogResult.OK;
        }
    }
}
