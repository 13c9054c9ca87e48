using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace HonestSign.Models
{
    /// <summary>
    /// Единица агрегации
    /// </summary>
    [Serializable]
    internal class AggregationUnit
    {
        /// <summary>
        /// Идентификационный код единицы агрегации
        /// </summary>
        [DisplayName("Идентификационный код единицы агрегации")]
        [JsonProperty("unitSerialNumber")]
        public string UnitSerialNumber { get; set; }

        /// <summary>
        /// Тип агрегации
        /// </summary>
        [DisplayName("Тип агрегации")]
        [JsonProperty("aggregationType")]
        public string AggregationType
        {
            // Always serialized as AGGREGATION; the property has no setter, so other aggregation
            // types cannot be set here.
            get
            {
                return "AGGREGATION";
            }
        }

        /// <summary>
        /// Фактическое количество итемов в коробке/паллете
        /// Не должно значительно отличаться от AggregationUnitCapacity.
        /// Если фактическое количество отличается, то отчет не будет принят оборотом.
        /// </summary>
        [DisplayName("Факт. кол-во")]
        [JsonProperty("aggregatedItemsCount")]
        public int AggregatedItemsCount { get; set; }

        /// <summary>
        /// Planned number of items in the unit; the count sent above is compared against it.
        /// </summary>
        [DisplayName("Плановое кол-во")]
        [JsonProperty("aggregationUnitCapacity")]
        public int AggregationUnitCapacity { get; set; }

        /// <summary>
        /// JSON field sntins: marking codes of portions or unit codes of nested boxes.
        /// </summary>
        [DisplayName("Миссив КИ или КИТУ")]
        [JsonProperty("sntins")]
        public List<string> STINS { get; set; } = new List<string>();
    }
}
