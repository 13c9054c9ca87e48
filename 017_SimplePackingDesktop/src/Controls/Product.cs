/*
 * Gathers the portions that share one name in a box, as built by Box.Products. It sums their count
 * and their gross and net weights on every read, so changes to the Portions list show at once.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace SimplePackingDesktop.Controls
{
    public class Product
    {
        [Display(Name = "Номенклатура")]
        public string Name { get; set; }

        [Display(Name = "Число порций")]
        public int Count { get { return this.Portions.Count; } }

        [Display(Name = "Вес брутто")]
        public decimal GrossWeight { get { return this.Portions.Sum(x => x.GrossWeight); } }

        [Display(Name = "Вес нетто")]
        public decimal NetWeight { get { return this.Portions.Sum(x => x.NetWeight); } }

        [DisplayName("Порции")]
        public List<Portion> Portions { get; set; }

        public Product(string name, List<Portion> portions)
        {
            this.Name = name;
            // Stores the given list itself, not a copy.
            this.Portions = portions;
        }
    }
}
