/*
 * Holds a named formula whose value is never cached: every read of Value builds a new NCalc
 * expression from Formula, attaches the shared function handler and evaluates it, so the result
 * follows whatever those functions read at that moment. Name and Formula raise PropertyChanged
 * only on a real change. Serialize and FromXElement round-trip the object through a
 * DynamicVariable element, leaving the copying of properties to XmlSerializerHelper.
 */
using System.ComponentModel;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// A named formula that labels read through DVAR(name); its value is worked out each time it is read.
    /// </summary>
    public class DynamicVariable : INotifyPropertyChanged
    {
        private string m_name;
        private string m_formula;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name == value)
                {
                    return;
                }
                m_name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
            }
        }

        public string Formula
        {
            get { return m_formula; }
            set
            {
                if (m_formula == value)
                {
                    return;
                }
                m_formula = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Formula"));
            }
        }

        public object Value
        {
            get
            {
                var expression = new NCalc.Expression(m_formula);
                expression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
                // The raw result is returned without conversion, so callers such as
                // Resolver.ResolveDynamicVariable get whatever type NCalc yields; parse and
                // evaluation errors reach the caller.
                return expression.Evaluate();
            }
        }

        public XElement Serialize()
        {
            var element = new XElement("DynamicVariable");
            XmlSerializerHelper.SerializeProperties(this, element);
            return element;
        }

        public static DynamicVariable FromXElement(XElement element)
        {
            var dynamicVariable = new DynamicVariable();
            XmlSerializerHelper.DeserializeProperties(dynamicVariable, element);
            return dynamicVariable;
        }
    }
}
