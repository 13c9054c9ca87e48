/*
 * Sends log messages to every registered ILogger sink, in the order the sinks were added. The
 * typed helpers (Error, Warning, Info, Trace) build the final text, using string.Format or
 * FormatException, and then pass it to Message. The sink list is static state shared by all
 * callers. Sinks cannot be removed once added.
 */
using System;
using System.Collections.Generic;

namespace Melvania.Logs
{
    public static class Logger
    {
        public enum MessageType
        {
            Info,
            Warning,
            Error,
            Trace,
        }

        /// <summary>
        /// Sinks receive messages in the order they were registered. Registering the same sink
        /// twice makes it receive every message twice.
        /// </summary>
        private static readonly List<ILogger> m_loggers = new List<ILogger>();

        public static void RegisterLogger(ILogger logger)
        {
            m_loggers.Add(logger);
        }

        public static void Message(MessageType messageType, string text)
        {
            // If no sink has been registered, the message is silently dropped.
            foreach (var logger in m_loggers)
            {
                logger.OutMessage(messageType, text);
            }
        }

        public static void Error(string msg)
        {
            Message(MessageType.Error, msg);
        }

        public static void Error(string format, params object[] args)
        {
            Message(MessageType.Error, string.Format(format, args));
        }

        public static void Error(Exception exp, string format, params object[] args)
        {
            // Placeholder {3} puts the caller's formatted text first, then the type and message,
            // then the trace, e.g. "load failed\r\nIOException - denied\r\n<trace>".
            Message(MessageType.Error, string.Format("{3}\r\n{0} - {1}\r\n{2}", exp.GetType().Name, exp.Message, exp.StackTrace, string.Format(format, args)));
        }

        public static void Error(Exception exp)
        {
            Message(MessageType.Error, FormatException(exp));
        }

        public static void Warning(string msg)
        {
            Message(MessageType.Warning, msg);
        }

        public static void Warning(string format, params object[] args)
        {
            Message(MessageType.Warning, string.Format(format, args));
        }

        public static void Info(string msg)
        {
            Message(MessageType.Info, msg);
        }

        public static void Info(string format, params object[] args)
        {
            Message(MessageType.Info, string.Format(format, args));
        }

        public static void Trace(string format, params object[] args)
        {
            Message(MessageType.Trace, string.Format(format, args));
        }

        public static string FormatException(Exception exp)
        {
            // The stack trace is included by default.
            return FormatException(exp, true);
        }

        public static string FormatException(Exception exp, bool includeStackTrace)
        {
            if (includeStackTrace)
            {
				return string.Format("{0} - {1}\r\n{2}", exp.GetType().Name, exp.Message, exp.StackTrace);
            }
            // Without the trace this yields a single line such as "InvalidOperationException - bad
            // state".
            return string.Format("{0} - {1}", exp.GetType().Name, exp.Message);
		}
	}
}
