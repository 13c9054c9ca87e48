using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace HonestSign
{
    /// <summary>
    /// Данные разрешительной документации
    /// </summary>
    public class CertificateDocumentData
    {
        /// <summary>
        /// Код вида документа
        /// </summary>
        [JsonProperty("certificate_type")]
        [DisplayName("Вид документа разрешительной документации")]
        public string CertificateType { get; set; }

        /// <summary>
        /// Номер документа, на основании которого выпущены коды маркировки (АТК)
        /// </summary>
        [JsonProperty("certificate_number")]
        [DisplayName("Номер документа разрешительной документации")]
        public string CertificateNumber { get; set; }

        /// <summary>
        /// Дата документа
        /// </summary>
        [JsonIgnore]
        [DisplayName("Дата документа разрешительной документации")]
        public DateTime CertificateDate { get; set; }

        /// <summary>
        /// Готовый к публикации API
        /// </summary>
        [JsonProperty("certificate_date")]
        [Browsable(false)]
        public string CertificateDateStr
        {
            // Sent in the yyyy-MM-dd form, so 2024-03-05 for 5 March 2024.
            get
            {
                return CertificateDate.ToString("yyyy-MM-dd");
            }
            set
            {
                // Throws FormatException for null or any other form, such as 05.03.2024.
                CertificateDate = DateTime.ParseExact(value, "yyyy-MM-dd", null);
            }
        }

        /// <summary>
        /// Номер выданный скважине
        /// </summary>
        [JsonProperty("well_number")]
        [DisplayName("Номер скважины")]
        public string WellNumber { get; set; }
    }
}
