using Common;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Форма редактирования переменных
    /// </summary>
    public partial class VariablesEditForm : Form
    {
        private IEnumerable<Variable> m_variables;

        /// <summary>
        /// Конструктор формы редактирования переменных
        /// </summary>
        /// <param name="variables"></param>
        public VariablesEditForm(IEnumerable<Variable> variables)
        {
            InitializeComponent();

            m_variables = variables;
        }

        /// <summary>
        /// Обработчик события при загрузке формы редактирования переменных
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VariablesEditForm_Load(object sender, EventArgs e)
        {
            int x = 0;
            int y = 0;

            // Controls are stacked top to bottom, each placed directly below the previous one by
            // its height. Panel AutoScroll lets a long list scroll. ToList enumerates the
            // variables only once.
            m_variables.ToList().ForEach(v => {
                var control = new VariableEditControl(v);
                control.Location = new Point(x, y);
                control.Visible = true;
                y += control.Height;

                panel1.Controls.Add(control);
            });
        }
    }
}
