/*
 * Describes a report of aggregation units. ProductGroup, ParticipantId and AggregationUnits carry
 * JSON names for a request body, while ReportId, DateTime and Status have no JsonProperty and keep
 * their own names if serialized. AggregationUnits starts as an empty list, so units can be added
 * without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace HonestSign.Models
{
    /// <summary>
    /// Агрегация
    /// </summary>
    [Serializable]
    internal class AggregationReport
    {
        [DisplayName("Идентификатор отчета")]
        public string ReportId { get; set; }

        [DisplayName("Дата и время отправки отчета")]
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Код товарной группы
        /// </summary>
        [DisplayName("Товарная группа")]
        [JsonProperty("productGroup")]
        public string ProductGroup { get; set; }

        /// <summary>
        /// ИНН
        /// </summary>
        [DisplayName("ИНН")]
        [JsonProperty("participantId")]
        public string ParticipantId { get; set; }

        [DisplayName("Статус")]
        public ReportStatus Status { get; set; }

        [DisplayName("Массив единиц агрегации")]
        [JsonProperty("aggregationUnits")]
        public List<AggregationUnit> AggregationUnits { get; set; } = new List<AggregationUnit>();
    }
}
