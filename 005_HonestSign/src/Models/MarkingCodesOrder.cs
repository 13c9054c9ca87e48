using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace HonestSign.Models
{
    /// <summary>
    /// Заказ
    /// </summary>
    [Serializable]
    public class MarkingCodesOrder
    {
        /// <summary>
        /// БД Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Номер заказа в системе Честный знак
        /// </summary>
        [DisplayName("Номер заказа")]
        public string OrderId { get; set; }

        /// <summary>
        /// Номенклатура
        /// </summary>
        [DisplayName("Номенклатура")]
        public string Product { get; set; }

        /// <summary>
        /// Уникальный цифровой идентификатор товарного предложения
        /// </summary>
        [DisplayName("GTIN")]
        public string GTIN { get; set; }

        /// <summary>
        /// Количество в заказе
        /// </summary>
        [DisplayName("Кол-во в заказа, шт.")]
        public int Qty { get; set; }

        /// <summary>
        /// Дата/время формирования заказа
        /// </summary>
        [DisplayName("Сформирован")]
        public DateTime DateTime1 { get; set; }

        /// <summary>
        /// Статус заказа
        /// </summary>
        [DisplayName("Статус заказа")]
        public OrderStatus Status { get; set; }

        /// <summary>
        /// Дата/время предполагаемого выполнения заказа
        /// </summary>
        [DisplayName("Будет готов")]
        public DateTime DateTime2 { get; set; }

        /// <summary>
        /// Коллекция КМ выпущенных по заказу
        /// </summary>
        [DisplayName("КМ")]
        public List<string> Codes { get; set; }

    }
}
