// Stand-in for the ZintNet barcode library: the exception CreateBarcode throws for data it cannot encode.
using System;

namespace ZintNet
{
    [Serializable]
    public class ZintNetDLLException : Exception
    {
        public ZintNetDLLException(string message, Exception innerException)
            : base("ZintNet DLL error." + Environment.NewLine + message, innerException)
        { }
    }
}
