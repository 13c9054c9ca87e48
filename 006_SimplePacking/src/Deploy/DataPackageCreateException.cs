/*
 * Exception that carries its message twice, as the base Message and as the read-only ErrorText,
 * with an optional inner exception for the underlying cause.
 */
using System;

namespace SimplePacking.Deploy
{
    internal class DataPackageCreateException : Exception
    {
        public string ErrorText { get; private set; }
        public DataPackageCreateException(string errorText) :base(errorText)
        {
            ErrorText = errorText;
        }

        public DataPackageCreateException(string errorText, Exception innerException) : base(errorText, innerException)
        {
            ErrorText = errorText;
        }
    }
}
