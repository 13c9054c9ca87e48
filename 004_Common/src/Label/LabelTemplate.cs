using System.Collections.Generic;
using System.Xml.Linq;

namespace Common.Label
{
    /// <summary>
    /// A label of the first project format (up to version 1.1): printer-dot fields, each stored as an element
    /// named after its kind. Read only to be converted into LabelTemplate2024.
    /// </summary>
    public class LabelTemplate
    {
        public string Name { get; set; }

        public string FriendlyName { get; set; }

        public List<LabelItem> Items { get; } = new List<LabelItem>();

        public void Deserialize(XElement element)
        {
            XmlSerializerHelper.DeserializeProperties(this, element);
            foreach (var itemElement in element.Elements())
            {
                var item = LabelItem.Create(itemElement.Name.LocalName);
                if (item != null)
                {
                    item.Deserialize(itemElement);
                    Items.Add(item);
                }
            }
        }
    }
}
