/*
 * Represents one labelled item added to a box: the product name, GTIN, the scanned code in TP, the
 * time it was added, whether it is weighed, and its counter-based sequence number. Only Id is set
 * here, to a new Guid, and the collector fills in the rest.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace HonestSign.Models
{
    /// <summary>
    /// Порция
    /// </summary>
    public class AggregationPortion
    {
        [Browsable(false)]
        public Guid Id { get; set; }

        [DisplayName("Номенклатура")]
        public string Name { get; set; }

        [DisplayName("GTIN")]
        public string GTIN { get; set; }

        [DisplayName("КИ")]
        public string TP { get; set; }

        [DisplayName("Дата и время")]
        [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy HH:mm:ss}", ApplyFormatInEditMode = true)]
        public DateTime DateTime { get; set; }

        [DisplayName("Весовой?")]
        public bool IsWeight {  get; set; }

        [DisplayName("Номер п/п")]
        public int SequenceNumber { get; set; }
        public AggregationPortion()
        {
            Id = Guid.NewGuid();
        }

       
    }
}
