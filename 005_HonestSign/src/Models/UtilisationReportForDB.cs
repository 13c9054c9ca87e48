using LiteDB;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace HonestSign.Models
{
    /// <summary>
    /// Результат формирования отчета ОСВ
    /// </summary>
    [Serializable]
    public class UtilisationReportForDB
    {
        /// <summary>
        /// БД Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Идентификатор отчета
        /// </summary>
        [DisplayName("ReportId")]
        public string ReportId { get; set; }

        /// <summary>
        /// Дата формирования
        /// </summary>
        [DisplayName("Дата формирования")]
        public DateTime DateOfFormation { get; set; }

        /// <summary>
        /// Товарная группа
        /// </summary>
        [DisplayName("Товарная группа")]
        public string ProductGroup { get; set; }

        /// <summary>
        /// Количество кодов маркировки в отчете
        /// </summary>
        [DisplayName("Кол-во КМ")]
        public int CodesCount { get; set; }

        /// <summary>
        /// Коды марлировки в отчете ОСВ
        /// </summary>
        [DisplayName("КМ")]
        public List<string> Codes { get; set; }

        /// <summary>
        /// Статус отчета ОСВ
        /// </summary>
        [DisplayName("Статус")]
        public ReportStatus Status { get; set; }

    }
}
