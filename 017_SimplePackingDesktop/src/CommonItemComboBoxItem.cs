/*
 * Holds an id and name for a combo box entry, plus the DataRow it came from; ToString returns
 * Name, so the list shows the name.
 */
using System.Data;

namespace SimplePackingDesktop
{
    class CommonItemComboBoxItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public DataRow DataRow { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
