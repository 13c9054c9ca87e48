using HonestSign.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace HonestSign
{
    /// <summary>
    /// Stored in LiteDB; Id is the database key, while the collection matches reports by ReportId.
    /// </summary>
    [Serializable]
    public class DropoutReportForDB
    {
        public Guid Id { get; set; }

        [DisplayName("ReportId")]
        public string ReportId { get; set; }

        [DisplayName("Дата формирования")]
        public DateTime DateOfFormation { get; set; }

        /// <summary>
        /// Товарная группа
        /// </summary>
        [DisplayName("Товарная группа")]
        public string ProductGroup { get; set; }

        /// <summary>
        /// Причина вывода из оборота
        /// </summary>
        [DisplayName("Причина")]
        public DropoutReason DropoutReason { get; set; }

        [DisplayName("Статус")]
        public ReportStatus Status { get; set; }

        /// <summary>
        /// Количество КМ для вывода из оборота
        /// </summary>
        [DisplayName("Кол-во КМ")]
        public int CodesCount { get; set; }

        /// <summary>
        /// Список кодов маркировки
        /// </summary>
        [DisplayName("КМ")]
        public List<string> Codes { get; set; }
    }
}
