using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.ComponentModel;

namespace HonestSign.Models
{
    /// <summary>
    /// The request body for a utilisation report. Property names follow the camelCase and field
    /// names used by the API.
    /// </summary>
    public class UtilisationReport
    {
        /// <summary>
        /// Товарная группа
        /// </summary>
        [JsonProperty("productGroup")]
        [DisplayName("Товарная группа")]
        public string ProductGroup { get; set; }

        /// <summary>
        /// Массив маркировочных кодов
        /// </summary>
        /// <remarks>Не может быть совместно с КиЗ</remarks>
        [JsonProperty("sntins")]
        [DisplayName("Коды маркировки")]
        public List<string> MarkingCodes { get; set; }

        /// <summary>
        /// Дополнительные атрибуты для ОСВ 
        /// </summary>
        /// <remarks>См. правила формирования (атрибуты доп. полей) </remarks>
        [JsonProperty("attributes")]
        public object Attributes { get; set; }

        /// <summary>
        /// MarkingCodes starts empty and not null, so the sntins array is always serialized.
        /// </summary>
        public UtilisationReport()
        {
            MarkingCodes = new List<string>();
        }

        /// <summary>
        /// A null Attributes value is left out of the JSON; an empty code list is still sent as an
        /// empty array.
        /// </summary>
        public JObject GetJObject()
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            var json = JsonConvert.SerializeObject(this, jsonSerializerSettings);
            return JObject.Parse(json);
        }
    }
}
