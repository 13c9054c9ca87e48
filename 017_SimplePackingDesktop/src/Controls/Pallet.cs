/*
 * Keeps the boxes on one pallet and treats the last box in the list as the one being filled.
 * CurrentBox and CloseBox append a new empty box once the last one is closed, and CancelCloseBox
 * discards a trailing open box and reopens the one before it. Counts and weights read Boxes, which
 * leaves out boxes without portions, and the pallet's tare is looked up only when IsClosed is set
 * to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// Класс реализующий паллету
    /// </summary>
    public class Pallet
    {
        private Common.Project m_project;
        private decimal m_palletWeight;
        private bool m_isClosed = false;

        /// <summary>
        /// Пометка для выделения таблицы
        /// </summary>
        [Display(Name = "Выделить")]
        public bool IsSelected { get; set; }

        /// <summary>
        /// число ящиков на паллете
        /// </summary>
        [Display(Name = "Ящиков на паллете")]
        public int BoxCount { get { return this.Boxes.Count; } }

        /// <summary>
        ///  Вес брутто паллеты
        /// </summary>
        [Display(Name = "Вес брутто паллеты")]
        public decimal GrossWeight { get { return m_palletWeight + this.Boxes.Sum(x => x.GrossWeight); } }

        /// <summary>
        /// Вес нетто паллеты
        /// </summary>
        [Display(Name = "Вес нетто паллеты")]
        public decimal NetWeight { get { return this.Boxes.Sum(x => x.NetWeight); } }


        /// <summary>
        /// Holds every box, empty ones included. Boxes filters on Products, so the empty working
        /// box is neither counted nor weighed.
        /// </summary>
        private List<Box> m_boxes = new List<Box>();
        /// <summary>
        /// Список ящиков
        /// </summary>
        [DisplayName("Ящики")]
        public List<Box> Boxes { get { return m_boxes.Where(x => x.Products.Count() > 0).ToList(); } }

        /// <summary>
        /// Конструктор паллеты
        /// </summary>
        /// <param name="project"></param>
        public Pallet(Common.Project project)
        {
            this.m_project = project;
        }

        /// <summary>
        /// Guarantees an open box at the end: an empty list or a closed last box gets a new box
        /// appended. Example: [closed A] becomes [A, new], and the new box is returned.
        /// </summary>
        internal Box CurrentBox
        {
            get
            {
                if (m_boxes.Count == 0)
                {
                    m_boxes.Add(new Box(m_project));
                }

                if (m_boxes.Last().IsClosed )
                {
                    m_boxes.Add(new Box(m_project));
                }

                return m_boxes.Last();
            }
        }

        internal bool IsClosed
        {
            get { return m_isClosed; }
            set
            {
                m_isClosed = value;
                if (m_isClosed)
                {
                    SetPalletWeigh();
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as the box tare, but with SelectedContainerTara and the product's
        /// IdContainerPallet.
        /// </summary>
        private void SetPalletWeigh()
        {
            if (m_project.SelectedContainerTara == null)
            {
                var row = m_project.DataSet.Tables["Containers"].AsEnumerable().FirstOrDefault(x => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerPallet"]);
                if (row != null)
                {
                    m_palletWeight = (decimal)row["Weight"];
                }
            }
            else
            {
                m_palletWeight = (decimal)m_project.SelectedContainerTara["Weight"];
            }
        }

        internal void AddBox(Box box)
        {
            m_boxes.Add(box);
        }

        /// <summary>
        /// Undoes a close: an open last box is discarded along with any portions in it, then the
        /// new last box is reopened. Example: [closed A, open B] becomes [A], open again. Last
        /// throws on an empty list, as when the only box was open.
        /// </summary>
        internal void CancelCloseBox()
        {
            var box = m_boxes.Last();
            if (!box.IsClosed)
            {
                m_boxes.Remove(box);
            }

            box = m_boxes.Last();
            box.IsClosed = false;
        }

        /// <summary>
        /// Closing the last box fetches its tare. A new box is appended even when the list was
        /// empty, so CurrentBox then returns it.
        /// </summary>
        internal void CloseBox()
        {
            if (m_boxes.Count > 0)
            {
                m_boxes.Last().IsClosed = true;
            }

            m_boxes.Add(new Box(m_project));
        }
    }
}
