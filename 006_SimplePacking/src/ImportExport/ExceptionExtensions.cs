using System;
using System.Diagnostics;

namespace SimplePacking.Exceptions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Writes the exception with its inner exceptions and stack traces to the trace output.
        /// </summary>
        public static void Print(this Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }
    }
}
