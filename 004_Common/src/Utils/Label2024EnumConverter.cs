/*
 * Type converter that shows enum members by their Description attribute text and reads that text
 * back. Members without a description, and any other input, fall back to the standard
 * EnumConverter behaviour.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Common.Utils
{
    /// <summary>
    /// Shows the members of an enum by their [Description] text (the member name where there is none) and reads
    /// either back.
    /// </summary>
    public class Label2024EnumConverter : EnumConverter
    {
        public Label2024EnumConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The check is an exact type match, so boxed values of other enums or plain integers
            // go straight to the base converter.
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                // Enum.GetName returns null for a value with no named member, such as a
                // combination of flags. The fallback name then matches no field, and the base
                // converter formats the value.
                var field = EnumType.GetField(Enum.GetName(EnumType, value) ?? string.Empty);
                var description = field?.GetCustomAttribute<DescriptionAttribute>();
                if (description != null)
                {
                    return description.Description;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // Takes the first member whose description equals the text exactly, case included.
                // If none matches, the base converter parses the text as a member name.
                var field = EnumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(x => x.GetCustomAttribute<DescriptionAttribute>()?.Description == text);
                if (field != null)
                {
                    return field.GetValue(null);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
