using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace HonestSign.Models
{
    /// <summary>
    /// One product line of a putting-into-circulation document, written with the snake_case names
    /// of the API. CertificateDocumentDatas starts as an empty list, so it serializes as an empty
    /// array. Licences has no initializer and stays null until assigned.
    /// </summary>
    public class IntroduceGoodsProduct
    {
        /// <summary>
        /// КИ / КиЗ
        /// </summary>
        [JsonProperty("uit_code")]
        [DisplayName("КИ / КиЗ")]
        public string UitCode { get; set; }

        /// <summary>
        /// Идентификатор ВСД
        /// </summary>
        [JsonProperty("vsd_number")]
        [DisplayName("Идентификатор ВСД")]
        public string VsdNumber { get; set; }

        /// <summary>
        /// Код ТН ВЭД ЕАЭС товара
        /// </summary>
        [JsonProperty("tnved_code")]
        [DisplayName("Код ТН ВЭД ЕАЭС товара")]
        public string TnvedCode { get; set; }

        /// <summary>
        /// Массив лицензий на пользование недрами
        /// </summary>
        [JsonProperty("licences")]
        [DisplayName("Массив лицензий на пользование недрами")]
        public List<Licence> Licences { get; set; }

        /// <summary>
        /// Массив сведений о разрешительной документации
        /// </summary>
        [JsonProperty("certificate_document_data")]
        [DisplayName("Массив сведений о разрешительной документации")]
        public List<CertificateDocumentData> CertificateDocumentDatas { get; set; } = new List<CertificateDocumentData>();
    }
}
