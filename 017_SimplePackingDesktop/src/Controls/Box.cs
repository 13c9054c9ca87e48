/*
 * Keeps the portions packed into one box and recomputes its portion count and weights from them on
 * every read, so only the box's own tare weight is stored. That tare is looked up from the shared
 * project only when IsClosed is set to true, so an open box reports a gross weight made of its
 * portions alone. Products regroups the portions by name into new Product objects for display, and
 * Portion is a plain holder of a name with gross and net weights.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Класс реализующий ящик
    /// </summary>
    public class Box
    {
        private Common.Project m_project;
        /// <summary>
        /// Tare of the empty box: 0 until the box is first closed, and it keeps its last value when
        /// the box is reopened or when no container row matches.
        /// </summary>
        private decimal m_boxWeight;
        private bool m_isClosed = false;

        /// <summary>
        /// Пометка для выделения таблицы
        /// </summary>
        [Display(Name = "Выделить")]
        public bool IsSelected { get; set; }

        /// <summary>
        /// число порций в ящике
        /// </summary>
        [Display(Name = "Порций в ящике")]
        public int PortionCount { get { return m_portions.Count; } }

        /// <summary>
        /// Вес брутто ящика
        /// </summary>
        [Display(Name = "Вес брутто ящика")]
        public decimal GrossWeight { get { return m_boxWeight + m_portions.Sum(x => x.GrossWeight); } }

        /// <summary>
        /// Вес нетто ящика
        /// </summary>
        [Display(Name = "Вес нетто ящика")]
        public decimal NetWeight { get { return m_portions.Sum(x => x.NetWeight); } }

        /// <summary>
        /// An explicitly selected box tara wins; otherwise the Containers row whose Id equals the
        /// selected product's IdContainerBox is used. Example: no tara, IdContainerBox 3, and row 3
        /// with Weight 0.5 give 0.5, so portions of 2 and 3 gross make GrossWeight 5.5.
        /// </summary>
        private void SetBoxWeigh()
        {
            if (m_project.SelectedBoxTara == null)
            {
                // The casts require Id and IdContainerBox to hold int values and Weight to hold a
                // decimal.
                var row = m_project.DataSet.Tables["Containers"].AsEnumerable().FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerBox"]);
                if (row != null)
                {
                    m_boxWeight = (decimal)row["Weight"];
                }
            }
            else
            {
                m_boxWeight = (decimal)m_project.SelectedBoxTara["Weight"];
            }
        }

        private List<Portion> m_portions = new List<Portion>();

        /// <summary>
        /// Конструктор ящика
        /// </summary>
        /// <param name="project"></param>
        public Box(Common.Project project)
        {
            this.m_project = project;
        }

        /// <summary>
        /// Добавить порцию
        /// </summary>
        /// <param name="portion"></param>
        public void AddPortion(Portion portion)
        {
            m_portions.Add(portion);
        }

        internal void RemovePortion()
        {
            // Drops the most recently added portion; Last throws InvalidOperationException when
            // the box has none.
            m_portions.Remove(m_portions.Last());
        }

        [DisplayName("Номенклатура")]
        public List<Product> Products
        {
            get
            {
                // Groups by Name in order of first appearance and builds a new list on each read.
                // Example: portions A, B, A give product A with 2 portions and product B with 1.
                var products = m_portions.GroupBy(x => x.Name).
                    Select(x => new Product(x.Key, x.Cast<Portion>().ToList())).ToList();
                return products;
            }
        }

        internal bool IsClosed
        {
            get { return m_isClosed; }
            set
            {
                m_isClosed = value;
                // Reopening leaves m_boxWeight as it was; only closing refreshes it.
                if (m_isClosed)
                {
                    SetBoxWeigh();
                }
            }
        }
    }

    /// <summary>
    /// Класс реализующий порцию
    /// </summary>
    public class Portion
    {
        /// <summary>
        /// Номенклатура
        /// </summary>
        [Display(Name = "Номенклатура")]
        public string Name { get; set; }
        /// <summary>
        /// Вес брутто
        /// </summary>
        [Display(Name = "Вес брутто")]
        public decimal GrossWeight { get; set; }
        /// <summary>
        /// Вес нетто
        /// </summary>
        [Display(Name = "Вес нетто")]
        public decimal NetWeight { get; set; }

        /// <summary>
        /// Конструктор порции
        /// </summary>
        /// <param name="name"></param>
        /// <param name="grossWeight"></param>
        /// <param name="netWeight"></param>
        public Portion(string name, decimal grossWeight, decimal netWeight)
        {
            this.Name = name;
            this.GrossWeight = grossWeight;
            this.NetWeight = netWeight;
        }
    }
}
