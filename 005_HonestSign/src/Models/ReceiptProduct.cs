using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace HonestSign.Models
{
    /// <summary>
    /// Структура поля products
    /// </summary>
    public class ReceiptProduct
    {
        /// <summary>
        /// КИ (КиЗ) товара, выводимого из оборота
        /// </summary>
        [Browsable(true)]
        [JsonProperty("cis")]
        [DisplayName("КИ / КиЗ")]
        public string Cis { get; set; }

        /// <summary>
        /// Цена за единицу в копейках с учетом НДС
        /// </summary>
        [Browsable(true)]
        [JsonProperty("product_cost")]
        [DisplayName("Цена за единицу, в копейках с учетом НДС")]
        public decimal? ProductCost { get; set; }




        /// <summary>
        /// Тип первичного документа
        /// </summary>
        [Browsable(true)]
        [JsonProperty("primary_document_type")]
        [DisplayName("Тип первичного документа")]
        public string DocumentType { get; set; }

        /// <summary>
        /// Номер первичного документа
        /// </summary>
        [Browsable(true)]
        [JsonProperty("primary_document_number")]
        [DisplayName("Номер первичного документа")]
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Дата первичного документа
        /// </summary>
        [Browsable(true)]
        [DisplayName("Дата первичного документа")]
        [JsonIgnore]
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Дата первичного документа (string для API)
        /// </summary>
        [JsonProperty("primary_document_date")]
        [Browsable(false)]
        public string DocumentDateStr
        {
            // An unset date is sent as "0001-01-01". product_cost is nullable, so GetJObject
            // leaves it out when empty.
            get { return DocumentDate.ToString("yyyy-MM-dd"); }
            // Only an exact "yyyy-MM-dd" value parses; null or any other format throws.
            set { DocumentDate = DateTime.ParseExact(value, "yyyy-MM-dd", null); }
        }

        /// <summary>
        /// Наименование документа
        /// </summary>
        [Browsable(true)]
        [JsonProperty("primary_document_custom_name")]
        [DisplayName("Наименование первичного документа")]
        public string PrimaryDocumentCustomName { get; set; }

    }
}
