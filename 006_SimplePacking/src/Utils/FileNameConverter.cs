/*
 * Property-grid converter that shows a file name as text, putting Resources.Not_Saved in place of
 * a null or empty name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SimplePacking.Properties;

namespace SimplePacking.Utils
{
    public class FileNameConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // value is cast to string, so a non-string value throws InvalidCastException; a
            // non-empty name passes through unchanged.
            return string.IsNullOrEmpty((string)value) ? Resources.Not_Saved : value;
        }
    }
}
