using System.ComponentModel;

namespace Common.Labels
{
    /// <summary>
    /// The colours a label element may be printed in.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum LabelItemColorEnum
    {
        [Description("Белый")]
        White,
        [Description("Черный")]
        Black,
        [Description("Прозрачный")]
        Transparent
    }
}
