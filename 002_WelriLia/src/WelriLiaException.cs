/*
 * Defines the assembly's own exception type, whose constructors only pass the message, inner
 * exception or serialization data on to the base Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace WelriLia
{
    [Serializable]
    internal class WelriLiaException : Exception
    {
        public WelriLiaException()
        {
        }

        public WelriLiaException(string message) : base(message)
        {
        }

        public WelriLiaException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected WelriLiaException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
