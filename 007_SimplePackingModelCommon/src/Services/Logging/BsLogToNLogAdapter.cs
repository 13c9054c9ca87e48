/*
 * Forwards messages from the Melvania.Logs logger interface to an NLog logger, mapping each
 * message type to the matching NLog level.
 */
using Melvania.Logs;
using NLog;
using SimplePacking.Model.Common.Services.Logging;

namespace SimplePacking.Model.Common.Services.Logging;

internal class BsLogToNLogAdapter : Melvania.Logs.ILogger
{
    private readonly NLog.Logger _nlog;

    public BsLogToNLogAdapter(NLog.Logger nlog)
    {
        _nlog = nlog;
    }

    public void OutMessage(Melvania.Logs.Logger.MessageType messageType, string message)
    {
        switch (messageType)
        {
            case Melvania.Logs.Logger.MessageType.Error:
                _nlog.Error(message);
                break;
            case Melvania.Logs.Logger.MessageType.Info:
                _nlog.Info(message);
                break;
            case Melvania.Logs.Logger.MessageType.Warning:
                _nlog.Warn(message);
                break;
            case Melvania.Logs.Logger.MessageType.Trace:
                _nlog.Trace(message);
                break;
            // Any other message type is dropped without being logged.
            default:
                break;
        }
    }
}
