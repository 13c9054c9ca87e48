/*
 * Holds the juice and soft-drink attributes of a utilisation report for Newtonsoft.Json. The
 * participant's tax number and the registration codes are plain strings. The production and expiry
 * dates are DateTime values hidden from JSON, paired with browsable-off string twins in
 * "yyyy-MM-dd" form that do the conversion. The production date is non-nullable and the expiry
 * date is nullable.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace HonestSign.Models.Attributes.UtilisationReports
{
    public class UrSoftdrinksAttribute
    {
        #region Обязательный
        /// <summary>
        /// Serialized as given, with no length or digit check on this property.
        /// </summary>
        [JsonProperty("participantId")]
        [DisplayName("ИНН"), Category("Соковая продукция и безалкогольные напитки"), Description("Идентификационный номер налогоплательщика (ИНН)")]
        public string ParticipantId { get; set; }

        [JsonIgnore]
        [DisplayName("Дата производства"), Category("Соковая продукция и безалкогольные напитки"), Description("Дата производства. Не должна быть позднее текущей даты")]
        public DateTime ProductionDate { get; set; }

        /// <summary>
        /// The time of day is lost on output, an unset date is written as DateTime.MinValue, and a
        /// null or off-pattern string throws on input.
        /// </summary>
        [JsonProperty("productionDate")]
        [Browsable(false)]
        public string ProductionDateStr { get => ProductionDate.ToString("yyyy-MM-dd"); set => ProductionDate = DateTime.ParseExact(@value, "yyyy-MM-dd", null); }
        #endregion

        #region Условно-обязательный
        [JsonIgnore]
        [DisplayName("Дата окончания срока годности"), Category("Соковая продукция и безалкогольные напитки"), Description("Дата истечения срока годности. Не должна быть раньше даты производства товара")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Null when unset; the setter maps null back to unset. The rule that expiry is not before
        /// production is stated but not checked here.
        /// </summary>
        [JsonProperty("expirationDate")]
        [Browsable(false)]
        public string ExpirationDateStr { get => ExpirationDate == null ? null : ExpirationDate.Value.ToString("yyyy-MM-dd"); set => ExpirationDate = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-dd", null); }

        /// <summary>
        /// Both codes are kept and serialized. The descriptions say which one a legal entity or an
        /// individual must fill, and the class leaves that choice to the caller.
        /// </summary>
        [JsonProperty("kpp")]
        [DisplayName("Код причины постановки на учет"), Category("Соковая продукция и безалкогольные напитки"), Description("Код причины постановки на учет места осуществления деятельности. Обязателен только для юридического лица. Для физического лица заполнение игнорируется")]
        public string Kpp { get; set; }

        [JsonProperty("fiasId")]
        [DisplayName("Код ФИАС"), Category("Соковая продукция и безалкогольные напитки"), Description("Код ФИАС - уникальный идентификатор ФИАС в рамках ГИС и ЕГАИС. Обязателен только для физических лиц. Для юридического лица заполнение игнорируется")]
        public string FiasId { get; set; }
        #endregion
    }
}
