using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace HonestSign.Models
{
    /// <summary>
    /// Модель ввода в оборот продукции, произведённой на территории РФ (ежедневный документ)
    /// </summary>
    [Serializable]
    public class PuttingIntoCirculation
    {

        /// <summary>
        /// БД Id
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [JsonIgnore]
        public Guid Id { get; set; }

        /// <summary>
        /// УИД
        /// </summary>
        [System.ComponentModel.DisplayName("УИД")]
        [Newtonsoft.Json.JsonIgnore]
        public string Identifier { get; set; }


        /// <summary>
        /// ИНН участника оборота товаров
        /// </summary>
        [System.ComponentModel.DisplayName("ИНН участника оборота")]
        [JsonProperty("participant_inn")]
        [System.ComponentModel.Description("ИНН участника оборота")]
        public string ParticipantINN { get; set; }

        /// <summary>
        /// ИНН производителя (если производитель и участник разные)
        /// </summary>
        [System.ComponentModel.DisplayName("ИНН производителя")]
        [JsonProperty("producer_inn")]
        [System.ComponentModel.Description("ИНН производителя")]
        public string ProducerINN { get; set; }

        /// <summary>
        /// ИНН собственника (если собственник и участник разные)
        /// </summary>
        [System.ComponentModel.DisplayName("ИНН собственника")]
        [JsonProperty("owner_inn")]
        [System.ComponentModel.Description("ИНН собственника")]
        public string OwnerINN { get; set; }

        /// <summary>
        /// Дата производства
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.DisplayName("Дата производства")]
        [System.ComponentModel.Description("Дата производства товара")]
        public DateTime ProductionDate { get; set; }

        /// <summary>
        /// Дата производства (string для API)
        /// </summary>
        [JsonProperty("production_date")]
        [System.ComponentModel.Browsable(false)]
        public string ProductionDateStr
        {
            // A date that was never set is DateTime.MinValue and goes out as "0001-01-01".
            // Example: 1 June 2022 becomes "2022-06-01".
            get { return ProductionDate.ToString("yyyy-MM-dd"); }
            // Deserialization throws unless the value is exactly "yyyy-MM-dd". A null value also
            // throws.
            set { ProductionDate = DateTime.ParseExact(value, "yyyy-MM-dd", null); }
        }

        /// <summary>
        /// Тип ввода в оборот (только значение "OWN_PRODUCTION" - продукция, произведенная на территории РФ)
        /// </summary>
        [JsonProperty("production_type")]
        [System.ComponentModel.Browsable(false)]
        public string ProductionType
        {
            // Always "OWN_PRODUCTION". The property has only a getter, so Newtonsoft writes it but
            // skips it when reading JSON. Each document therefore covers goods produced in the
            // country only.
            get { return "OWN_PRODUCTION"; }
        }

        /// <summary>
        /// Номенклатура
        /// </summary>
        [JsonProperty("products")]
        [System.ComponentModel.Browsable(false)]
        public List<IntroduceGoodsProduct> Products { get; set; } = new List<IntroduceGoodsProduct>();
    }
}
