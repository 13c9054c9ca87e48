/*
 * Message kinds for MessageInfo, with explicit int values 0 to 2.
 */
namespace SimplePacking.View.Base
{
    public enum MessageType: int
    {
        Success = 0,
        Failure = 1,
        Info = 2
    }
}
