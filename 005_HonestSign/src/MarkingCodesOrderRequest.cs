using System.Collections.Generic;

namespace HonestSign
{
    /// <summary>
    /// Тело запроса для 
    /// POST /order/create
    /// </summary>
    public class MarkingCodesOrderReques
    {
        /// <summary>
        /// Код товарной группы
        /// </summary>
        public string productGroup { get; set; }

        /// <summary>
        /// Позиции заказа
        /// </summary>
        public List<OrderProduct> products { get; set; }

        /// <summary>
        /// Коллекция с атрибутами
        /// </summary>
        public Dictionary<string, string> attributes { get; set; }

        /// <summary>
        /// Parameterless constructor lets the serializer build the request; lowercase property
        /// names are the JSON field names as sent.
        /// </summary>
        public MarkingCodesOrderReques()
        {

        }
    }

    /// <summary>
    /// One line of an order: how many codes to issue for one GTIN, with serial type, template and
    /// code type.
    /// </summary>
    public class OrderProduct
    {
        public string gtin { get; set; }

        /// <summary>
        /// Number of marking codes requested for this GTIN.
        /// </summary>
        public int quantity { get; set; }

        /// <summary>
        /// Тип серийного номера
        /// </summary>
        public string serialNumberType { get; set; }

        /// <summary>
        /// Идентификатор шаблона
        /// </summary>
        public int templateId { get; set; }

        /// <summary>
        /// Тип кода под которым будет воспроизведен КМ (QR, DataMatrix)
        /// </summary>
        public string cisType { get; set; }

        public OrderProduct()
        {

        }
    }
}
