/*
 * Describes a product group by its API name, its numeric API value, a display name and a template
 * number for marking codes. Equality and hashing use the same three fields and leave out the
 * display name, so equal items always hash alike.
 */
using System;

namespace HonestSign.Models
{
    [Serializable]
    public class ProductGroupItem
    {
        public string ApiName { get; private set; }
        public int ApiValue { get; private set; }
        public string FrendlyName { get; private set; }
        public int TemplateOfMarkingCodes { get; private set; }

        public ProductGroupItem(string apiName, int apiValue, string frendlyName, int templateOfMarkingCodes)
        {
            ApiName = apiName;
            ApiValue = apiValue;
            FrendlyName = frendlyName;
            TemplateOfMarkingCodes = templateOfMarkingCodes;
        }

        public override string ToString()
        {
            return FrendlyName;
        }

        public override bool Equals(object obj)
        {
            // For example, ("milk", 8, "Молоко", 1) equals ("milk", 8, "Dairy", 1), because
            // FrendlyName is not compared.
            if(obj is ProductGroupItem)
            {
                var v = obj as ProductGroupItem;
                return v.ApiName == ApiName && v.ApiValue == ApiValue && v.TemplateOfMarkingCodes == TemplateOfMarkingCodes;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // This combines exactly the fields that Equals compares, which keeps hash-based
            // lookups consistent with equality.
            return HashCode.Combine(ApiName, ApiValue, TemplateOfMarkingCodes);
        }
    }
}
