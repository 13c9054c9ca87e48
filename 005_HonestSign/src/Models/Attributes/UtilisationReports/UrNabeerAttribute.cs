/*
 * Holds the non-alcoholic beer attributes of a utilisation report for Newtonsoft.Json. The
 * production and expiry dates are edited as DateTime values with display metadata, while hidden
 * string twins carry them as "yyyy-MM-dd". The registration codes Kpp and FiasId pass through as
 * plain strings. Nothing here checks that expiry follows production or that the required
 * production date was set.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace HonestSign.Models.Attributes.UtilisationReports
{
    public class UrNabeerAttribute
    {
        #region Обязательный
        [JsonIgnore]
        [DisplayName("Дата производства"), Category("Безалкогольное пиво"), Description("Дата производства. Не должна быть позднее текущей даты")]
        public DateTime ProductionDate { get; set; } 

        /// <summary>
        /// An unset production date is DateTime.MinValue and is serialized as that date. A null or
        /// an off-pattern string throws in ParseExact on input.
        /// </summary>
        [JsonProperty("productionDate")]
        [Browsable(false)]
        public string ProductionDateStr { get => ProductionDate.ToString("yyyy-MM-dd"); set => ProductionDate = DateTime.ParseExact(@value, "yyyy-MM-dd", null); }
        #endregion

        #region Условно-обязательный

        [JsonIgnore]
        [DisplayName("Дата окончания срока годности"), Category("Безалкогольное пиво"), Description("Дата истечения срока годности. Не должна быть раньше даты производства товара")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Null when unset; the setter accepts null and leaves the date unset.
        /// </summary>
        [JsonProperty("expirationDate")]
        [Browsable(false)]
        public string ExpirationDateStr { get => ExpirationDate == null ? null : ExpirationDate.Value.ToString("yyyy-MM-dd"); set => ExpirationDate = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-dd", null); }

        /// <summary>
        /// Kpp and FiasId both serialize whatever they hold. The descriptions tie one to legal
        /// entities and the other to individuals, and the caller decides which to fill.
        /// </summary>
        [JsonProperty("kpp")]
        [DisplayName("Код причины постановки на учет"), Category("Безалкогольное пиво"), Description("Код причины постановки на учет места осуществления деятельности. Обязателен только для юридического лица. Для физического лица заполнение игнорируется")]
        public string Kpp { get; set; }

        [JsonProperty("fiasId")]
        [DisplayName("Код ФИАС"), Category("Безалкогольное пиво"), Description("Код ФИАС - уникальный идентификатор ФИАС в рамках ГИС и ЕГАИС. Обязателен только для физических лиц. Для юридического лица заполнение игнорируется")]
        public string FiasId { get; set; }
        #endregion
    }
}
