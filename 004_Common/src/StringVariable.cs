/*
 * Text-valued variable stored under the String element name. It starts as an empty string, not
 * null.
 */
using System;

namespace Common
{
    public class StringVariable : Variable
    {
        private string m_value = string.Empty;

        public override object Value
        {
            get { return m_value; }
            set
            {
                // Convert.ToString turns null into an empty string and other values into their
                // text form, so setting 5 stores "5".
                var newValue = Convert.ToString(value);
                if (m_value == newValue)
                {
                    return;
                }
                m_value = newValue;
                OnPropertyChanged("Value");
            }
        }

        protected override string ElementName => "String";

        protected override Type ValueType => typeof(string);
    }
}
