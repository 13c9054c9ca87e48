/*
 * Describes an order status as a pair of an API value and a display name. Equality depends on
 * ApiName only, and the comparer orders statuses by ApiName.
 */
using System;
using System.Collections.Generic;

namespace HonestSign.Models
{
    [Serializable]
    public class OrderStatus : System.Collections.IComparer
    {
        public string ApiName { get; private set; }
        public string FrendlyName { get; private set; }

        public OrderStatus(string apiName, string frendlyName)
        {
            ApiName = apiName;
            FrendlyName = frendlyName;
        }

        /// <summary>
        /// The display name is the text used wherever the status is converted to a string.
        /// </summary>
        public override string ToString()
        {
            return FrendlyName;
        }

        public override bool Equals(object obj)
        {
            // Two statuses with the same ApiName are equal even when their display names differ.
            return obj != null && obj is OrderStatus && ((OrderStatus)obj).ApiName.Equals(ApiName);
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be OrderStatus instances. The comparison uses culture-sensitive
            // string CompareTo on ApiName.
            return ((OrderStatus)x).ApiName.CompareTo(((OrderStatus)y).ApiName);
        }

    }
}
