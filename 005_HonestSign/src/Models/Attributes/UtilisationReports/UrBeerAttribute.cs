/*
 * Holds the beer and beer-based drink attributes of a utilisation report for Newtonsoft.Json. Each
 * date lives in a DateTime property that carries the display metadata but is left out of JSON. A
 * hidden string twin carries the JSON key and converts to and from "yyyy-MM-dd" through ParseExact
 * with the current culture. The regions sort fields into required and conditionally required, but
 * nothing in the class enforces either, so a caller must fill the required ones before
 * serializing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using Newtonsoft.Json;

namespace HonestSign.Models.Attributes.UtilisationReports
{
    public class UrBeerAttribute
    {
        #region Обязательный
        /// <summary>
        /// Plain string, passed through unchanged; its length and digits are not checked here.
        /// </summary>
        [JsonProperty("participantId")]
        [DisplayName("ИНН"), Category("Пиво и напапитки на его основе"), Description("Идентификационный номер налогоплательщика (ИНН)")]
        public string ParticipantId { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue, and ProductionDateStr writes that
        /// earliest date rather than leaving the key out.
        /// </summary>
        [JsonIgnore]
        [DisplayName("Дата производства"), Category("Пиво и напапитки на его основе"), Description("Дата производства. Не должна быть позднее текущей даты")]
        public DateTime ProductionDate { get; set; }

        /// <summary>
        /// The getter drops the time of day, so a value at 14:30 comes back at midnight after a
        /// round trip. A null, or a string with a time part or another layout, makes ParseExact
        /// throw, which fails the whole deserialization.
        /// </summary>
        [JsonProperty("productionDate")]
        [Browsable(false)]
        public string ProductionDateStr { get => ProductionDate.ToString("yyyy-MM-dd"); set => ProductionDate = DateTime.ParseExact(@value, "yyyy-MM-dd", null); }
        #endregion
        #region Условно-обязательный
        [JsonIgnore]
        [DisplayName("Дата окончания срока годности"), Category("Пиво и напапитки на его основе"), Description("Дата истечения срока годности. Не должна быть раньше даты производства товара")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Null when no expiry date is set. The setter maps a JSON null to no date; a malformed
        /// string makes ParseExact throw.
        /// </summary>
        [JsonProperty("expirationDate")]
        [Browsable(false)]
        public string ExpirationDateStr { get => ExpirationDate == null ? null : ExpirationDate.Value.ToString("yyyy-MM-dd"); set => ExpirationDate = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-dd", null); }

        /// <summary>
        /// Kpp and FiasId are both held and both serialized. The descriptions say which one applies
        /// to a legal entity and which to an individual, but the class picks neither.
        /// </summary>
        [JsonProperty("kpp")]
        [DisplayName("Код причины постановки на учет"), Category("Пиво и напапитки на его основе"), Description("Код причины постановки на учет места осуществления деятельности. Обязателен только для юридического лица. Для физического лица заполнение игнорируется")]
        public string Kpp { get; set; }

        [JsonProperty("fiasId")]
        [DisplayName("Код ФИАС"), Category("Пиво и напапитки на его основе"), Description("Код ФИАС - уникальный идентификатор ФИАС в рамках ГИС и ЕГАИС. Обязателен только для физических лиц. Для юридического лица заполнение игнорируется")]
        public string FiasId { get; set; }

        /// <summary>
        /// Stored as text exactly as given. The pattern in the description accepts "5", "12" or
        /// "4.5", but not "4.55", "100" or "4,5".
        /// </summary>
        [JsonProperty("alcoholVolume")]
        [DisplayName("Фактическое содержание этилового спирта"), Category("Пиво и напапитки на его основе"), Description("Фактическое содержание этилового спирта. Значение должно соответствовать регулярному выражению: ^([0-9]{1,2}|[0-9]{1,2}\\.[0-9]{1})$")]
        public string AlcoholVolume { get; set; }

        /// <summary>
        /// MaxLength only declares a 255-character limit for validators that read data annotations;
        /// assigning a longer string here still succeeds.
        /// </summary>
        [JsonProperty("documentNumber")]
        [DisplayName("Номер первичного учетного документа"), Category("Пиво и напапитки на его основе"), Description("Номер первичного учетного документа, подтверждающего факт производства продукции")]
        [MaxLength(255)]
        public string DocumentNumber { get; set; }

        [JsonIgnore]
        [DisplayName("Дата первичного учетного документа"), Category("Пиво и напапитки на его основе"), Description("Дата первичного учетного документа")]
        public DateTime? DocumentDate { get; set; }

        /// <summary>
        /// Same null rule as ExpirationDateStr: null is written when unset, and the setter accepts
        /// null or "yyyy-MM-dd".
        /// </summary>
        [JsonProperty("documentDate")]
        [Browsable(false)]
        public string DocumentDateStr { get => DocumentDate == null ? null : DocumentDate.Value.ToString("yyyy-MM-dd"); set => DocumentDate = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-dd", null); }
        #endregion
    }
}
