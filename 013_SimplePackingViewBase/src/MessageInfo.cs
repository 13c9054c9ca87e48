/*
 * Read-only message content passed to IView.ShowMessage; text, title and MessageType are fixed at
 * construction.
 */
namespace SimplePacking.View.Base
{
    public class MessageInfo
    {        
        public string Message { get; }
        public string Title { get; }
        public MessageType MessageType { get; }

        /// <summary>
        /// Arguments are stored without checks, so null text passes through.
        /// </summary>
        public MessageInfo(string message, string title, MessageType messageType)
        {
            Message = message;
            Title = title;
            MessageType = messageType;
        }
    }
}
