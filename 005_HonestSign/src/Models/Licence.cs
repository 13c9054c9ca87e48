using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace HonestSign.Models
{
    public class Licence
    {
        /// <summary>
        /// Номер лицензии на пользование недрами
        /// </summary>
        [JsonProperty("licence_number")]
        [DisplayName("Номер лицензии на пользование недрами")]
        public string LicenceNumber { get; set; }

        /// <summary>
        /// Дата выдачи лицензии
        /// </summary>
        [JsonIgnore]
        [DisplayName("Дата выдачи лицензии")]
        public DateTime LicenceDate { get; set; }

        /// <summary>
        /// Дата выдачи лицензии (string для API)
        /// </summary>
        [JsonProperty("licence_date")]
        [Browsable(false)]
        public string LicenceDateStr
        {
            // An unset LicenceDate is DateTime.MinValue, which is sent as "0001-01-01". Example: 5
            // March 2021 becomes "2021-03-05".
            get { return LicenceDate.ToString("yyyy-MM-dd"); }
            // Input must match "yyyy-MM-dd" exactly; null or any other shape throws during
            // deserialization.
            set { LicenceDate = DateTime.ParseExact(value, "yyyy-MM-dd", null); }
        }

    }
}
