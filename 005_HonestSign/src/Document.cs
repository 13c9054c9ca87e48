using Newtonsoft.Json;

namespace HonestSign
{
    /// <summary>
    /// Attached permit document; property names map to snake_case JSON fields.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Структурное описание (формат и версия) прилагаемого документа
        /// </summary>
        [JsonProperty(PropertyName = "document_format")]
        public string DocumentFormat { get; set; }

        /// <summary>
        /// Документ в Base64, подновое значение должно быть документом содержащим разрешение на производство (АТК)
        /// </summary>
        [JsonProperty(PropertyName = "product_document")]
        public string ProductDocument { get; set; }

        /// <summary>
        /// Электронная подпись документа в Base64
        /// </summary>
        [JsonProperty(PropertyName = "signature")]
        public string Signature { get; set; }

        /// <summary>
        /// Тип документа. Для номенклатуры должно быть равно "PRODUCT_CERTIFICATE"
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    }
}
