/*
 * Abstract named value with change notification and XML persistence. Serialize creates an element
 * named by the subclass's ElementName and lets XmlSerializerHelper write the properties, then
 * writes StoredValue as the Value attribute. Deserialize reads the properties through the same
 * helper, then parses the Value attribute as ValueType. Subclasses supply Value, ElementName and
 * ValueType.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// A named value of the project that labels read through VARIABLE(set, name). Each kind is stored as an
    /// element of its own name (String, Numeric, CalculatedNumeric) with the properties as attributes.
    /// </summary>
    public abstract class Variable : INotifyPropertyChanged
    {
        private string m_name;
        private VariableScope m_scope;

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
                OnPropertyChanged("Name");
            }
        }

        public VariableScope Scope
        {
            get { return m_scope; }
            set
            {
                if (m_scope == value)
                {
                    return;
                }
                m_scope = value;
                OnPropertyChanged("Scope");
            }
        }

        public abstract object Value { get; set; }

        protected abstract string ElementName { get; }

        protected abstract Type ValueType { get; }

        /// <summary>The value written to the project file.</summary>
        protected virtual object StoredValue => Value;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public XElement Serialize()
        {
            var element = new XElement(ElementName);
            XmlSerializerHelper.SerializeProperties(this, element);
            // Written after the properties, so any Value attribute already on the element is
            // replaced by StoredValue.
            element.SetAttributeValue("Value", XmlSerializerHelper.SerializeObject(StoredValue));
            return element;
        }

        public void Deserialize(XElement element)
        {
            XmlSerializerHelper.DeserializeProperties(this, element);
            var valueAttribute = element.Attribute("Value");
            if (valueAttribute != null)
            {
                bool isSuccessParse;
                var value = XmlSerializerHelper.TryParse(ValueType, valueAttribute.Value, out isSuccessParse);
                // A missing attribute, a failed parse or a null result leaves Value as it was, so
                // an unreadable value keeps the previous one instead of throwing.
                if (isSuccessParse && value != null)
                {
                    // Assigned through the subclass setter, which converts the value and raises
                    // PropertyChanged only if it differs.
                    Value = value;
                }
            }
        }

        public override string ToString()
        {
            // For a null Value, Convert.ToString gives an empty string.
            return Convert.ToString(Value);
        }
    }
}
