/*
 * An internal exception type with the usual constructors: empty, message only, and message with an
 * inner cause.
 */
using System;
using System.Runtime.Serialization;

namespace HonestSign
{
    [Serializable]
    internal class HonestSignException : Exception
    {
        public HonestSignException()
        {
        }

        public HonestSignException(string message) : base(message)
        {
        }

        public HonestSignException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds an instance from serialized data by handing the stored state to the base
        /// Exception.
        /// </summary>
        protected HonestSignException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
