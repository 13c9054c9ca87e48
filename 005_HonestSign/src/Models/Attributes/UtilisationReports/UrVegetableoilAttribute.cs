/*
 * Holds the vegetable oil attributes of a utilisation report. The required production date and the
 * optional expiry date are edited as DateTime values, and hidden string twins carry them in JSON
 * in "yyyy-MM-dd" form.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace HonestSign.Models.Attributes.UtilisationReports
{
    public class UrVegetableoilAttribute
    {
        #region Обязательный
        [JsonIgnore]
        [DisplayName("Дата производства"), Category("Растительные масла"), Description("Дата производства продукции. Не должна быть позднее текущей даты")]
        public DateTime ProductionDate { get; set; }

        /// <summary>
        /// Always emits a date, DateTime.MinValue if never set, and drops any time of day. A null
        /// or misshapen input string makes ParseExact throw.
        /// </summary>
        [JsonProperty("productionDate")]
        [Browsable(false)]
        public string ProductionDateStr { get => ProductionDate.ToString("yyyy-MM-dd"); set => ProductionDate = DateTime.ParseExact(@value, "yyyy-MM-dd", null); }


        #endregion

        #region Условно-обязательный
        [JsonIgnore]
        [DisplayName("Дата истечения срока годности"), Category("Растительные масла"), Description("Дата истечения срока годности")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Null when unset; reading null leaves it unset, any other format throws in ParseExact.
        /// </summary>
        [JsonProperty("expirationDate")]
        [Browsable(false)]
        public string ExpirationDateStr { get => ExpirationDate == null ? null : ExpirationDate.Value.ToString("yyyy-MM-dd"); set => ExpirationDate = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-dd", null); }

        #endregion

    }
}
