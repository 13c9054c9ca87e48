/*
 * Describes a label template and how it is stored. Name, FriendlyName and the millimetre size go
 * through SetField, which raises the standard PropertyChanged and a PropertyChangedEx carrying old
 * and new values, and only on a real change. The diagram items live in an observable collection
 * and are written as Base64 text of BinaryFormatter output, one Item element each, next to the
 * properties that XmlSerializerHelper writes. Deserialize appends to Items rather than replacing
 * them, so loading into an instance that already has items keeps the old ones.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using Common.Utils;
using DevExpress.XtraDiagram;
using Melvania.Logs;

namespace Common.Label
{
    /// <summary>
    /// One label (portion, box or pallet, told by the suffix of Name) with its size in millimetres and its elements.
    /// The elements are stored in binary form, one Item element each.
    /// </summary>
    public class LabelTemplate2024 : INotifyPropertyChanged, INotifyPropertyChangedEx
    {
        private string m_name;
        private string m_friendlyName;
        private int m_width;
        private int m_height;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<PropertyChangedEx> PropertyChangedEx;

        public string Name
        {
            get { return m_name; }
            set { SetField(ref m_name, value, "Name"); }
        }

        public string FriendlyName
        {
            get { return m_friendlyName; }
            set { SetField(ref m_friendlyName, value, "FriendlyName"); }
        }

        /// <summary>
        /// Width in millimetres.
        /// </summary>
        public int Width
        {
            get { return m_width; }
            set { SetField(ref m_width, value, "Width"); }
        }

        /// <summary>
        /// Height in millimetres.
        /// </summary>
        public int Height
        {
            get { return m_height; }
            set { SetField(ref m_height, value, "Height"); }
        }

        public ObservableCollection<DiagramItem> Items { get; } = new ObservableCollection<DiagramItem>();

        /// <summary>
        /// The kind comes only from the Name suffix, compared case-sensitively: "milk_box" is a box
        /// template, "milk_Box" is none of the three, and a pallet uses the "_container" suffix.
        /// </summary>
        public bool IsPortionTemplate => Name != null && Name.EndsWith("_portion");

        public bool IsBoxTemplate => Name != null && Name.EndsWith("_box");

        public bool IsPalletTemplate => Name != null && Name.EndsWith("_container");

        private void SetField<T>(ref T field, T value, string name)
        {
            // Equals(object, object) handles null on either side and compares boxed ints by value,
            // so setting Width to the same number raises nothing.
            if (Equals(field, value))
            {
                return;
            }
            // The old value is kept so PropertyChangedEx can report it after the field is
            // overwritten; PropertyChanged is raised first.
            T oldValue = field;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            PropertyChangedEx?.Invoke(this, new PropertyChangedEx(name, oldValue, value));
        }

        public XElement Serialize()
        {
            var element = new XElement("LabelTemplate2024");
            // The three kind flags are left out because they derive from Name and have no setter.
            XmlSerializerHelper.SerializeProperties(this, element, "IsPortionTemplate", "IsBoxTemplate", "IsPalletTemplate");
            // One formatter is reused, but each item gets its own stream, so every Item element
            // decodes on its own.
            var formatter = new BinaryFormatter();
            foreach (var item in Items)
            {
                using (var ms = new MemoryStream())
                {
                    formatter.Serialize(ms, item);
                    element.Add(new XElement("Item", Convert.ToBase64String(ms.ToArray())));
                }
            }
            return element;
        }

        /// <summary>
        /// Reads what Serialize wrote. An element that cannot be restored is logged and left out.
        /// </summary>
        public void Deserialize(XElement element)
        {
            XmlSerializerHelper.DeserializeProperties(this, element);
            var formatter = new BinaryFormatter();
            foreach (var itemElement in element.Elements("Item"))
            {
                try
                {
                    // The try wraps each item separately, so items after a broken one are still
                    // read, in their saved order.
                    using (var ms = new MemoryStream(Convert.FromBase64String(itemElement.Value)))
                    {
                        Items.Add((DiagramItem)formatter.Deserialize(ms));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }

        public override string ToString()
        {
            // The text shown for a template is FriendlyName, not Name.
            return FriendlyName;
        }
    }
}
