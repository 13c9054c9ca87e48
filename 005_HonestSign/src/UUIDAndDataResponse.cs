namespace HonestSign
{
    /// <summary>
    /// Ответ от сервера с идентификатором и данными
    /// </summary>
    public class UUIDAndDataResponse
    {
        /// <summary>
        /// Lowercase names match the JSON fields of the response as received.
        /// </summary>
        public string uuid { get; set; }

        public string data { get; set; }

        public UUIDAndDataResponse()
        {

        }
    }
}
