using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Linq;

namespace Common.Label
{
    /// <summary>
    /// A label design of the project: its portion, box and pallet labels (LabelTemplate2024s) under one name.
    /// Product types are linked to it by name in the project's Templates table.
    /// </summary>
    public class Template : INotifyPropertyChanged
    {
        private Guid m_id = Guid.NewGuid();
        private string m_name;
        private string m_identifier = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid Id
        {
            get { return m_id; }
            set
            {
                if (m_id == value)
                {
                    return;
                }
                m_id = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Id"));
            }
        }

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

        /// <summary>
        /// The code a scanned barcode (starting with "BR") picks this template by.
        /// </summary>
        public string Identifier
        {
            get { return m_identifier; }
            set
            {
                if (m_identifier == value)
                {
                    return;
                }
                m_identifier = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Identifier"));
            }
        }

        public ObservableCollection<LabelTemplate2024> LabelTemplate2024s { get; } = new ObservableCollection<LabelTemplate2024>();

        /// <summary>
        /// A Template element with the properties as attributes and one LabelTemplate2024 element per label.
        /// </summary>
        public XElement Serialize()
        {
            var element = new XElement("Template");
            XmlSerializerHelper.SerializeProperties(this, element);
            foreach (var labelTemplate in LabelTemplate2024s)
            {
                element.Add(labelTemplate.Serialize());
            }
            return element;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
