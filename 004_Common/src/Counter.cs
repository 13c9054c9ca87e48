/*
 * Holds a named counter with a formula, a start value and a current value. Each setter goes
 * through SetField, so PropertyChanged is raised only when a value actually changes.
 * FormulaHasErrors and FormulaError parse the formula again with NCalc on every read, and a null
 * formula is parsed as an empty string. Serialize and FromXElement hand the properties to
 * XmlSerializerHelper, under a Counter element.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// A counter of the project: it starts at StartValue and each registration moves it by the result of Formula.
    /// Stored as a Counter element with its properties as attributes.
    /// </summary>
    public class Counter : INotifyPropertyChanged, ICloneable
    {
        private string m_name;
        /// <summary>
        /// A new counter's formula is the NCalc string literal '1', so it parses without errors
        /// until it is changed.
        /// </summary>
        private string m_formula = "'1'";
        private decimal m_startValue;
        private decimal m_value;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return m_name; }
            set { SetField(ref m_name, value, "Name"); }
        }

        public string Formula
        {
            get { return m_formula; }
            set { SetField(ref m_formula, value, "Formula"); }
        }

        public decimal StartValue
        {
            get { return m_startValue; }
            set { SetField(ref m_startValue, value, "StartValue"); }
        }

        public decimal Value
        {
            get { return m_value; }
            set { SetField(ref m_value, value, "Value"); }
        }

        public bool FormulaHasErrors => new NCalc.Expression(m_formula ?? string.Empty).HasErrors();

        public string FormulaError
        {
            get
            {
                var expression = new NCalc.Expression(m_formula ?? string.Empty);
                // Returns null for a formula that parses, so callers can test the result for null
                // instead of calling FormulaHasErrors.
                return expression.HasErrors() ? expression.Error : null;
            }
        }

        private void SetField<T>(ref T field, T value, string name)
        {
            // Static object.Equals also handles nulls; setting Name to a string equal to the
            // current one raises no event.
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// A copy with the same settings and value, without the listeners of this counter.
        /// </summary>
        public object Clone()
        {
            // Copies the backing fields directly, which skips SetField and raises no
            // PropertyChanged.
            return new Counter { m_name = m_name, m_formula = m_formula, m_startValue = m_startValue, m_value = m_value };
        }

        public XElement Serialize()
        {
            var element = new XElement("Counter");
            XmlSerializerHelper.SerializeProperties(this, element, "FormulaHasErrors", "FormulaError");
            return element;
        }

        public static Counter FromXElement(XElement element)
        {
            var counter = new Counter();
            // Any property the helper does not set keeps its default, so Formula stays '1'.
            XmlSerializerHelper.DeserializeProperties(counter, element);
            return counter;
        }
    }
}
