using Common;

using DevExpress.XtraEditors;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Контрол редактирования значения переменной
    /// </summary>
    public partial class VariableEditControl : UserControl, INotifyPropertyChanged
    {
        private Variable m_variable;

        /// <summary>
        /// Конструктор контрола редактирования значения переменной
        /// </summary>
        /// <param name="variable"></param>
        public VariableEditControl(Variable variable)
        {
            InitializeComponent();

            m_variable = variable;

            lblName.Text = m_variable.Name;
            // The variable's own limits replace the designer range (0 to 1000000000) before Value
            // is set, so a value below zero or above that range fits; a value outside the
            // variable's limits is pulled into them. The value is read first, as the limits may
            // clamp the control and write that back to the variable.
            Decimal value = (Decimal)m_variable.Value;
            nudValue.Minimum = ((NumericVariable)m_variable).MinValue;
            nudValue.Maximum = ((NumericVariable)m_variable).MaxValue;

            nudValue.Value = Math.Min(Math.Max(value, nudValue.Minimum), nudValue.Maximum);

            // The step is one unit of the last shown decimal place. For example, DecimalPlaces 2
            // gives e = 100 and Increment 0.01.
            double e = Math.Pow(10, (Double)((NumericVariable)m_variable).DecimalPlaces);

            nudValue.Increment = (Decimal)(1d / e);
            nudValue.DecimalPlaces = (Int32)((NumericVariable)m_variable).DecimalPlaces;
        }

        /// <summary>
        /// Событие при изменении значения в контроле
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Уведомить об изменении
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifyPropertyChanged(String propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Обработчик события при изменении значения в контроле
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nudValue_ValueChanged(object sender, EventArgs e)
        {
            // Equal values return early, so setting nudValue from the variable in the constructor
            // neither writes back nor raises PropertyChanged.
            if ((decimal)m_variable.Value == nudValue.Value) { return; }
            m_variable.Value = nudValue.Value;

            // An empty property name tells listeners that the whole object changed.
            this.NotifyPropertyChanged();
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку уменьшить значение
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bttnPortionLeft_Click(object sender, EventArgs e)
        {
            var val = nudValue.Value - nudValue.Increment;
            // A step that would cross the limit is skipped, not clamped. With Minimum 0, Increment
            // 0.01 and value 0.005, the value stays 0.005.
            if (val >= nudValue.Minimum)
            {
                nudValue.Value = val;
            }
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку увеличить значение
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            var val = nudValue.Value + nudValue.Increment;
            if (val <= nudValue.Maximum)
            {
                nudValue.Value = val;
            }
        }
    }
}
