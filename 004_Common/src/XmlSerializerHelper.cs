using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Common
{
    /// <summary>
    /// Writes the simple public properties of an object (numbers, strings, dates, enums, types and their nullable
    /// forms) as attributes of an element and reads them back. Properties marked [XmlIgnore] are left out; values
    /// use the invariant culture.
    /// </summary>
    public static class XmlSerializerHelper
    {
        public static void SerializeProperties(object obj, XElement element, params string[] excludedProperties)
        {
            foreach (var property in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanRead || property.GetIndexParameters().Length != 0 || excludedProperties.Contains(property.Name))
                    continue;
                if (property.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length != 0 || !IsSimpleType(property.PropertyType))
                    continue;
                var value = property.GetValue(obj, null);
                if (value != null)
                    element.SetAttributeValue(property.Name, SerializeObject(value));
            }
        }

        /// <summary>
        /// Sets every writable simple property named by an attribute, in the order of the attributes. Attributes
        /// without such a property and values that do not parse are skipped.
        /// </summary>
        public static void DeserializeProperties(object obj, XElement element)
        {
            var type = obj.GetType();
            foreach (var attribute in element.Attributes())
            {
                var property = type.GetProperty(attribute.Name.LocalName, BindingFlags.Instance | BindingFlags.Public);
                if (property == null || !property.CanWrite || property.GetSetMethod() == null || !IsSimpleType(property.PropertyType))
                    continue;
                if (property.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length != 0)
                    continue;
                bool isSuccess;
                var value = TryParse(property.PropertyType, attribute.Value, out isSuccess);
                if (isSuccess)
                    property.SetValue(obj, value, null);
            }
        }

        public static string SerializeObject(object value)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            if (value is byte[] bytes)
                return Convert.ToBase64String(bytes);
            if (value is Type type)
                return type.FullName;
            if (value is DateTime dateTime)
                return dateTime.ToString("o", CultureInfo.InvariantCulture);
            if (value is double d)
                return d.ToString("R", CultureInfo.InvariantCulture);
            if (value is float f)
                return f.ToString("R", CultureInfo.InvariantCulture);
            if (value is IFormattable formattable)
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>
        /// Parses text written by SerializeObject into the given type. Empty text gives null for any type but string;
        /// text that does not parse gives null with isSuccessParse false.
        /// </summary>
        public static object TryParse(Type type, string value, out bool isSuccessParse)
        {
            isSuccessParse = true;
            var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
            if (underlyingType == typeof(string))
                return value;
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                if (underlyingType == typeof(byte[]))
                    return Convert.FromBase64String(value);
                if (underlyingType == typeof(Type))
                    return Type.GetType(value, true);
                if (underlyingType.IsEnum)
                    return Enum.Parse(underlyingType, value);
                if (underlyingType == typeof(DateTime))
                    return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                if (underlyingType == typeof(Guid))
                    return Guid.Parse(value);
                if (underlyingType == typeof(TimeSpan))
                    return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                return Convert.ChangeType(value, underlyingType, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is TypeLoadException)
            {
                isSuccessParse = false;
                return null;
            }
        }

        private static bool IsSimpleType(Type type)
        {
            var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
            return underlyingType.IsPrimitive || underlyingType.IsEnum || underlyingType == typeof(string) || underlyingType == typeof(decimal)
                || underlyingType == typeof(DateTime) || underlyingType == typeof(Guid) || underlyingType == typeof(TimeSpan)
                || underlyingType == typeof(Type);
        }
    }
}
