/*
 * Represents a box in the aggregation tree. It owns a list of portions and carries an identifier
 * code, a last-change time and an IsClosed flag. A new box gets a fresh Guid and an empty portion
 * list, and starts open.
 */
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace HonestSign.Models
{
    /// <summary>
    /// Коробка
    /// </summary>
    public class AggregationBox
    {
        [Browsable(false)]
        public Guid Id { get; set; }

        [DisplayName("КИТУ коробки")]
        public string TPIC { get; set; }

        [DisplayName("Порции")]
        public List<AggregationPortion> AggregationPortions { get; set; }

        [DisplayName("Дата и время изменения")]
        [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy HH:mm:ss}", ApplyFormatInEditMode = true)]
        public DateTime DateTime { get; set; }

        [DisplayName("Число порций")]
        public int PortionsCount
        {
            get
            {
                // The count is read from the list each time, so it is never stored separately and
                // throws if AggregationPortions has been set to null.
                return AggregationPortions.Count;
            }
        }
        [Browsable(false)]
        public bool IsClosed { get; set; }

        public AggregationBox()
        {
            Id = Guid.NewGuid();
            AggregationPortions = new List<AggregationPortion>();
            IsClosed = false;
        }
    }
}
