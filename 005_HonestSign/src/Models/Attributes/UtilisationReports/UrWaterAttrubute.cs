/*
 * Holds the packaged water attributes of a utilisation report, deriving from DynamicObject without
 * overriding it. A production-use flag is exposed as a bool for display but sent to JSON as an
 * integer. The production and expiry dates are likewise edited as DateTime values and carried as
 * "yyyy-MM-dd" strings.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Security;
using Newtonsoft.Json;

namespace HonestSign.Models.Attributes.UtilisationReports
{
    public class UrWaterAttrubute : DynamicObject
    {
        #region Обязательный
        /// <summary>
        /// The serialized form of the flag. UsedInProduction treats only 1 as true, so an incoming
        /// 5 displays as false and becomes 0 once the bool is assigned.
        /// </summary>
        [JsonProperty("usedInProduction")]
        [Browsable(false)]
        public int UsedInProductionInt { get; set; }

        [JsonIgnore]
        [DisplayName("Использовано на производстве"), Category("Упакованная вода"), Description("Признак использования КМ на производстве: false – значение по умолчанию; true – КМ были использованы на производстве")]
        public bool UsedInProduction { get => UsedInProductionInt == 1; set => UsedInProductionInt = value == true ? 1 : 0; }

        [JsonIgnore]
        [DisplayName("Дата производства"), Category("Упакованная вода"), Description("Дата производства продукции. Не должна быть позднее текущей даты")]
        public DateTime ProductionDate { get; set; }

        /// <summary>
        /// An unset production date serializes as DateTime.MinValue and loses its time of day. A
        /// null or off-pattern input throws in ParseExact.
        /// </summary>
        [JsonProperty("productionDate")]
        [Browsable(false)]
        public string ProductionDateStr { get => ProductionDate.ToString("yyyy-MM-dd"); set => ProductionDate = DateTime.ParseExact(@value, "yyyy-MM-dd", null); }
        #endregion

        #region Условно-обязательный
        [JsonIgnore]
        [DisplayName("Дата истечения срока годности"), Category("Упакованная вода"), Description("Дата истечения срока годности")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Null when unset; reading null clears it, any other format throws in ParseExact.
        /// </summary>
        [JsonProperty("expirationDate")]
        [Browsable(false)]
        public string ExpirationDateStr { get => ExpirationDate == null ? null : ExpirationDate.Value.ToString("yyyy-MM-dd"); set => ExpirationDate = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-dd", null); }
        #endregion
    }
}
