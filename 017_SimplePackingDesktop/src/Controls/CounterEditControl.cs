/*
 * Edits one Counter through a NumericUpDown bounded by the counter's StartValue and 999999. Every
 * change of the box value, whether typed or made with the two step buttons, is written straight
 * into the shared Counter. Each such change raises PropertyChanged with an empty name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Common;

namespace SimplePackingDesktop.Controls
{
    public partial class CounterEditControl : UserControl, INotifyPropertyChanged
    {
        Counter m_counter;

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public CounterEditControl(Counter counter)
        {
            InitializeComponent();
            m_counter = counter;
            lblName.Text = m_counter.Name;
            // Read before Minimum is set: raising Minimum above the box's current value clamps
            // that value and fires ValueChanged. The handler would then overwrite the counter with
            // StartValue, so the saved value is assigned back afterwards.
            decimal value = m_counter.Value;
            nudValue.Minimum = m_counter.StartValue;
            nudValue.Maximum = 999999;
            nudValue.Value = value;
        }

        private void nudValue_ValueChanged(object sender, EventArgs e)
        {
            if (m_counter.Value == nudValue.Value)
                return;
            m_counter.Value = nudValue.Value;
            NotifyPropertyChanged();
        }

        private void bttnLeft_Click(object sender, EventArgs e)
        {
            // Steps only when the result stays in range. For example, value 5, Minimum 5 and
            // Increment 1 give 4, so the click does nothing.
            decimal val = nudValue.Value - nudValue.Increment;
            if (val >= nudValue.Minimum)
            {
                nudValue.Value = val;
            }
        }

        private void bttnRight_Click(object sender, EventArgs e)
        {
            decimal val = nudValue.Value + nudValue.Increment;
            if (val <= nudValue.Maximum)
            {
                nudValue.Value = val;
            }
        }
    }
}
