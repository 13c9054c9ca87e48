/*
 * Holds the dairy attributes of a utilisation report, deriving from DynamicObject without
 * overriding any of its members. Display-facing DateTime and bool properties are excluded from
 * JSON, while hidden twins carry the wire form. Dates use "yyyy-MM-dd", the short-shelf-life
 * expiry also carries hours and minutes, and the production-use flag travels as an integer.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Security;
using Newtonsoft.Json;

namespace HonestSign.Models.Attributes.UtilisationReports
{
    public class UrMilkAttrubute : DynamicObject
    {
        #region Обязательный
        [JsonIgnore]
        [DisplayName("Дата окончания срока годности, > 72 ч."), Category("Молочная продукция"), Description("Дата окончания срока годности продукции (срок хранения более 72 часов)")]
        public DateTime? ExpDate { get; set; }

        /// <summary>
        /// Unlike the other classes' expiry, this key sits in the required region yet stays
        /// nullable, so it can still be written as null.
        /// </summary>
        [JsonProperty("expDate")]
        [Browsable(false)]
        public string ExpDateStr { get => ExpDate == null ? null : ExpDate.Value.ToString("yyyy-MM-dd"); set => ExpDate = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-dd", null); }

        [JsonIgnore]
        [DisplayName("Дата окончания срока годности, < 72 ч."), Category("Молочная продукция"), Description("Дата окончания срока годности продукции (срок хранения менее 72 часов)")]
        public DateTime? ExpDate72 { get; set; }

        /// <summary>
        /// Keeps minutes but drops seconds, so 14:30:45 round-trips as 14:30. With a null provider
        /// the colon is the current culture's time separator, and input must match the same layout
        /// exactly.
        /// </summary>
        [JsonProperty("expDate72")]
        [Browsable(false)]
        public string ExpDate72Str { get => ExpDate72 == null ? null : ExpDate72.Value.ToString("yyyy-MM-ddTHH:mm"); set => ExpDate72 = @value == null ? (DateTime?)null : DateTime.ParseExact(@value, "yyyy-MM-ddTHH:mm", null); }


        /// <summary>
        /// The wire value. Only 1 reads as true through UsedInProduction, so a received 2 or -1
        /// shows as false and is rewritten as 0 if the bool is set.
        /// </summary>
        [JsonProperty("usedInProduction")]
        [Browsable(false)]
        public int UsedInProductionInt { get; set; }

        /// <summary>
        /// The bool view over UsedInProductionInt holds no state of its own; setting it overwrites
        /// the integer with 1 or 0.
        /// </summary>
        [JsonIgnore]
        [DisplayName("Использовано на производстве"), Category("Молочная продукция"), Description("Признак использования КМ на производстве: false – значение по умолчанию; true – КМ были использованы на производстве")]
        public bool UsedInProduction { get => UsedInProductionInt == 1; set => UsedInProductionInt = value == true ? 1 : 0; }

        [JsonIgnore]
        [DisplayName("Дата производства"), Category("Молочная продукция"), Description("Дата производства продукции. Не должна быть позднее текущей даты")]
        public DateTime ProductionDate { get; set; }

        [JsonProperty("productionDate")]
        [Browsable(false)]
        public string ProductionDateStr { get => ProductionDate.ToString("yyyy-MM-dd"); set => ProductionDate = DateTime.ParseExact(@value, "yyyy-MM-dd", null); }
        
        /// <summary>
        /// The 49-character limit and the allowed characters are declared only; the setter accepts
        /// any string.
        /// </summary>
        [JsonProperty("batchNumber")]
        [DisplayName("Номер партии"), Category("Молочная продукция"),  MaxLength(49), Description("Номер партии. Должен содержать допустимые символы: цифры, буквы (латиница, кириллица), знаки \"/\", \" \", \".\", \",\", \"-\"")]
        public string BatchNumber { get; set; }

        #endregion

    }
}
