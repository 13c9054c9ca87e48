namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Единица измерения массы
    /// </summary>
    public enum WeightUnit
    {
        Unknown,
        kg,
    }
}
