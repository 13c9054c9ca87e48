/*
 * Contract for a log sink that receives each dispatched message and its type.
 */
namespace Melvania.Logs
{
    public interface ILogger
    {
        void OutMessage(Logger.MessageType messageType, string message);
    }
}
