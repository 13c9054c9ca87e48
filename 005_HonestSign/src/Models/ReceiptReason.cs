/*
 * Pairs a withdrawal reason's API value with its display name.
 */
using System;

namespace HonestSign.Models
{
    [Serializable]
    public class ReceiptReason
    {
        public string ApiName { get; private set; }
        public string FrendlyName { get; private set; }

        public ReceiptReason(string apiName, string frendlyName)
        {
            ApiName = apiName;
            FrendlyName = frendlyName;
        }
        /// <summary>
        /// The display name is returned as the text shown for this reason.
        /// </summary>
        public override string ToString()
        {
            return FrendlyName;
        }
    }
}
