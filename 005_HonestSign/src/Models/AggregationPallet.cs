/*
 * Represents a pallet at the top of the aggregation tree, holding boxes the way a box holds
 * portions. Its Guid Id is the key for LiteDB updates and deletes. It also has an identifier code,
 * a change time and a closed flag, and starts open with no boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace HonestSign.Models
{
    /// <summary>
    /// Паллета
    /// </summary>
    public class AggregationPallet
    {
        [Browsable(false)]
        public Guid Id { get; set; }

        [DisplayName("КИТУ паллеты")]
        public string TPIC { get; set; }

        [DisplayName("Коробки")]
        public List<AggregationBox> AggregationBoxes { get; set; }

        [DisplayName("Дата и время изменения")]
        [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy HH:mm:ss}", ApplyFormatInEditMode = true)]
        public DateTime DateTime { get; set; }

        [DisplayName("Число коробок")]
        public int BoxesCount
        {
            get
            {
                // The count is taken from the list on each read, so it always matches
                // AggregationBoxes.
                return AggregationBoxes.Count;
            }
        }

        [Browsable(false)]
        public bool IsClosed { get; set; }
        public AggregationPallet()
        {
            Id = Guid.NewGuid();
            AggregationBoxes = new List<AggregationBox>();
            IsClosed = false;
        }
    }
}
