/*
 * Pairs a certificate type's API value with its display name. ToString returns the display name,
 * so a list control shows that text while code reads ApiName.
 */
using System;

namespace HonestSign
{
    [Serializable]  
    public class CertificateType
    {
        public string ApiName { get; private set; }

        public string FrendlyName { get; private set; }

        public CertificateType(string apiName, string frendlyName) 
        { 
            ApiName = apiName;
            FrendlyName = frendlyName;
        }

        public override string ToString()
        {
            return FrendlyName;
        }

        
    }
}
