using System.Collections.Generic;

namespace HonestSign
{
    /// <summary>
    /// Ответ сервера для
    /// GET /order/{orderId}/codes-from-order
    /// </summary>
    public class MarkingCodesFromOrderResponse
    {
        /// <summary>
        /// Identifier of the order management station that returned these codes; it is read back
        /// from the response as sent.
        /// </summary>
        public string OmsId { get; set; }

        /// <summary>
        /// Массив кодов маркировки для агрегирования
        /// </summary>
        public List<string> Codes { get; set; }

        /// <summary>
        /// Идентификатор товарной партии, созданная для предоставленных кодов маркировки
        /// </summary>
        public string BlockId { get; set; }

        /// <summary>
        /// Parameterless constructor lets the JSON deserializer create the object before filling
        /// its properties.
        /// </summary>
        public MarkingCodesFromOrderResponse()
        {

        }
    }
}
