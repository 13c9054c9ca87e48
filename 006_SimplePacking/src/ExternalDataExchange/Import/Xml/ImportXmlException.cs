using System;

namespace SimplePacking.Exceptions
{
    /// <summary>
    /// An XML data file that cannot be read or imported; the message is shown to the user.
    /// </summary>
    public class ImportXmlException : Exception
    {
        public ImportXmlException(string message)
            : base(message)
        {
        }

        public ImportXmlException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
