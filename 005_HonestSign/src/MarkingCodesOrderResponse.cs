namespace HonestSign
{
    /// <summary>
    /// Ответ от сервера api на
    /// POST /order/create
    /// </summary>
    public class MarkingCodesOrderResponse
    {
        /// <summary>
        /// Identifier of the order management station that accepted the order.
        /// </summary>
        public string OmsId { get; set; }

        /// <summary>
        /// Идентификатор созданного заказа
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// Unix timestamp, когда будет сгенерирован заказ; по умолчанию = 0
        /// </summary>
        public long ExpectedCompleteTimestamp { get; set; }
        /// <summary>
        /// Parameterless constructor lets the JSON deserializer create the response.
        /// </summary>
        public MarkingCodesOrderResponse()
        {

        }
    }
}
