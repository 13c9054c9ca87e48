/*
 * Holds a code type's API value and its display name. ToString returns the display name, so
 * controls bound to the item list that text.
 */
using System;

namespace HonestSign
{
    [Serializable]  
    public class CisTypeItem
    {
        public string ApiName { get; private set; }

        public string FrendlyName { get; private set; }

        public CisTypeItem(string apiName, string frendlyName) 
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
