using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace HonestSign.Models
{
    /// <summary>
    /// Сведения о выводе из оборота товара одним из участников оборота
    /// </summary>
    public class Receipt
    {

        /// <summary>
        /// БД Id
        /// </summary>
        [Browsable(false)]
        [JsonIgnore]
        public Guid Id { get; set; }

        /// <summary>
        /// УИД
        /// </summary>
        [Browsable(true)]
        [DisplayName("УИД")]
        [JsonIgnore]
        public string Identifier { get; internal set; }

        /// <summary>
        /// ИНН участника оборота товаров
        /// </summary>
        [Browsable(true)]
        [JsonProperty("inn")]
        [DisplayName("ИНН участника оборота товаров")]
        public string Inn { get; set; }

        /// <summary>
        /// Массив КИ (кодов идентификации)
        /// </summary>
        [JsonProperty("products")]
        public List<ReceiptProduct> ReceiptProducts { get; set; } = new List<ReceiptProduct>();

        /// <summary>
        /// ИНН покупателя (если вывод из оборота в результате розничной продажи)
        /// </summary>
        [Browsable(true)]
        [JsonProperty("buyer_inn")]
        [DisplayName("ИНН покупателя")]
        public string BuyerInn { get; set; }

        /// <summary>
        /// Причина выбытия (передается одно из значений)
        /// </summary>
        /// <remarks>
        /// SALE – вывод из оборота в результате розничной продажи. 
        /// В этом случае обязательно должен быть заполнен КИ-идентификатор этого покупателя в системе «Честный ЗНАК».
        /// PRODUCTION – вывод из оборота в связи с собственными нуждами юрлица (внутреннее потребление, сырье, расходники, производственный брак). 
        /// RETURN – вывод из оборота в результате возврата покупателем. 
        /// EMISSION_DEFECT_WITH_PAYMENT – выявление брака при приемке продукции покупателем. 
        /// EMISSION_DEFECT_WITH_REFUND – выявление брака при приемке продукции покупателем с частичным или полным принятием возврата товара. 
        /// UTILISATION – вывод из оборота в результате уничтожения, передачи третьим лицам для уничтожения. 
        /// REMARKING – вывод из оборота в результате перемаркировки. 
        /// EXPORT – экспорт. 
        /// LOSS – вывод из оборота в результате утраты. 
        /// DAMAGE – повреждение. 
        /// STATE_CONTRACT_CANCEL – отмена государственного контракта. 
        /// OTHER_EMISSION_DEFECT – прочие случаи выбытия. В этом случае должно быть заполнено поле withdrawal_type_other
        /// </remarks>
        [Browsable(true)]
        [JsonProperty("action")]
        [DisplayName("Причина выбытия")]
        public string Action { get; set; }

        /// <summary>
        /// Дата вывода из оборота
        /// </summary>
        [Browsable(true)]
        [DisplayName("Дата вывода из оборота")]
        [JsonIgnore]
        public DateTime ActionDate { get; set; }

        /// <summary>
        /// Дата вывода из оборота (string для API)
        /// </summary>
        [JsonProperty("action_date")]
        [Browsable(false)]
        public string ActionDateStr
        {
            // ActionDate is never null, so action_date is always sent. An unset date gives
            // "0001-01-01", which the null filter in GetJObject does not remove.
            get { return ActionDate.ToString("yyyy-MM-dd"); }
            // Anything other than an exact "yyyy-MM-dd" value, including null, throws while
            // reading JSON.
            set { ActionDate = DateTime.ParseExact(value, "yyyy-MM-dd", null); }
        }

        /// <summary>
        /// Описание причины 
        /// </summary>
        /// <remarks>Обязательно к заполнению, если поле action содержит значение OTHER_EMISSION_DEFECT</remarks>
        [Browsable(true)]
        [JsonProperty("withdrawal_type_other")]
        [DisplayName("Описание причины")]
        public string WithdrawalTypeOther { get; set; }

        /// <summary>
        /// Идентификатор государственного контракта 
        /// </summary>
        /// <remarks>Обязательно к заполнению, если поле action содержит значение STATE_CONTRACT_CANCEL</remarks>
        [Browsable(true)]
        [JsonProperty("state_contract_id")]
        [DisplayName("Идентификатор государственного контракта")]
        public string StateContractId { get; set; }

        /// <summary>
        /// Тип первичного документа 
        /// </summary>
        /// <remarks>Указываем "UTD"</remarks>
        [Browsable(true)]
        [JsonProperty("document_type")]
        [DisplayName("Тип первичного документа")]
        public string DocumentType { get; set; }

        /// <summary>
        /// Номер первичного документа
        /// </summary>
        [Browsable(true)]
        [JsonProperty("document_number")]
        [DisplayName("Номер первичного документа")]
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Дата первичного документа
        /// </summary>
        [Browsable(true)]
        [DisplayName("Дата первичного документа")]
        [JsonIgnore]
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Дата первичного документа (string для API)
        /// </summary>
        [JsonProperty("document_date")]
        [Browsable(false)]
        public string DocumentDateStr
        {
            // DocumentDate is always written, in the same way as action_date. Example: 15 January
            // 2023 becomes "2023-01-15".
            get { return DocumentDate.ToString("yyyy-MM-dd"); }
            // Parsing is strict: the value must be exactly "yyyy-MM-dd", and null throws.
            set { DocumentDate = DateTime.ParseExact(value, "yyyy-MM-dd", null); }
        }

        /// <summary>
        /// Наименование документа
        /// </summary>
        [Browsable(true)]
        [JsonProperty("primary_document_custom_name")]
        [DisplayName("Наименование первичного документа")]
        public string PrimaryDocumentCustomName { get; set; }

        /// <summary>
        /// Код страны назначения 
        /// </summary>
        /// <remarks>Обязательно к заполнению, если поле action содержит значение EXPORT</remarks>
        [Browsable(true)]
        [JsonProperty("destination_country_code")]
        [DisplayName("Код страны назначения")]
        public string DestinationCountryCode { get; set; }


        /// <summary>
        /// ИНН (или аналог) импортера 
        /// </summary>
        /// <remarks>Обязательно к заполнению, если поле action содержит значение EXPORT</remarks>
        [Browsable(true)]
        [JsonProperty("importer_id")]
        [DisplayName("ИНН (или аналог) импортёра")]
        public string ImporterId { get; set; }





        /// <summary>
        /// Builds the request body. Null strings such as BuyerInn, StateContractId,
        /// DestinationCountryCode and ImporterId are left out, so fields that only apply to some
        /// actions are not sent as null. Properties marked JsonIgnore, including Id, Identifier and
        /// the DateTime values, never appear; the dates go out through their string twins instead.
        /// The products array is always present because it starts as an empty list. Serializing to
        /// a string and parsing it back yields a JObject that callers can extend before sending.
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
