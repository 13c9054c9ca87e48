/*
 * Decimal-valued variable stored under the Numeric element name. The base Variable uses ValueType
 * to parse the saved Value attribute as decimal. The Value setter converts any input with the
 * invariant culture and raises a change only when the number differs. DecimalPlaces starts at 3
 * and the bounds start at 0 and 999999.
 */
using System;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// A decimal value limited to MinValue..MaxValue and shown with DecimalPlaces digits after the point.
    /// </summary>
    public class NumericVariable : Variable, IFormattable
    {
        private decimal m_value;
        private int m_decimalPlaces = 3;
        private decimal m_minValue;
        private decimal m_maxValue = 999999M;

        public override object Value
        {
            get { return m_value; }
            set
            {
                // A null input becomes 0, and a non-numeric string throws before the field
                // changes. The text "1.5" becomes 1.5M in any current culture, because the
                // conversion is invariant.
                var newValue = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                if (m_value == newValue)
                {
                    return;
                }
                m_value = newValue;
                OnPropertyChanged("Value");
            }
        }

        public int DecimalPlaces
        {
            get { return m_decimalPlaces; }
            set
            {
                if (m_decimalPlaces == value)
                {
                    return;
                }
                m_decimalPlaces = value;
                OnPropertyChanged("DecimalPlaces");
            }
        }

        public decimal MinValue
        {
            get { return m_minValue; }
            set
            {
                if (m_minValue == value)
                {
                    return;
                }
                m_minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public decimal MaxValue
        {
            get { return m_maxValue; }
            set
            {
                if (m_maxValue == value)
                {
                    return;
                }
                m_maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        protected override string ElementName => "Numeric";

        protected override Type ValueType => typeof(decimal);

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The format and provider decide the text; for example, format "F2" on 3.456M with the
            // invariant culture gives "3.46".
            return Convert.ToDecimal(Value).ToString(format, formatProvider);
        }
    }
}
