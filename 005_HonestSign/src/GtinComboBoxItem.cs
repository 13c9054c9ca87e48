/*
 * Holds a product name and GTIN for a pick list, with an editable count that starts at zero.
 * ToString shows the GTIN and name joined by " - ", for example "123 - Milk".
 */
using System.ComponentModel;

namespace HonestSign
{
    public class GtinComboBoxItem
    {
        [DisplayName("Наименование")]
        public string Name { get; private set; }

        [DisplayName("GTIN")]
        public string GTIN { get; private set; }

        [DisplayName("Кол-во, шт.")]
        public int Count { get; set; }

        public GtinComboBoxItem(string name, string gtin) 
        {
            Name = name;
            GTIN = gtin;

            Count = 0;
        }

        public override string ToString()
        {
            return $"{GTIN} - {Name}";
        }
    }
}
