/*
 * Plain holder for a server reply with status, connection, name and rejection reason, all of which
 * start null.
 */
namespace HonestSign
{
    /// <summary>
    /// Ответ от сервера
    /// </summary>
    public class OmsConnectionResponse
    {
        public string Status { get; set; }

        public string OmsConnection { get; set; }

        public string Name { get; set; }

        public string RejectionReason { get; set; }
        public OmsConnectionResponse()
        {

        }
    }
}
