/*
 * Property-grid converter that shows a bool change flag as the localized Resources.Yes or
 * Resources.No text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SimplePacking.Properties;

namespace SimplePacking.Utils
{
    public class HasChangesConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(bool);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // value must be a boxed bool; false gives Resources.No and true gives Resources.Yes.
            return !(bool)value ? Resources.No : Resources.Yes;
        }
    }
}
