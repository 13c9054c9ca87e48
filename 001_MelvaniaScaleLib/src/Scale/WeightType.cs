namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Состояние весов - нетто/брутто
    /// </summary>
    public enum WeightType
    {
        Unknown,
        Net,
        Gross,
    }
}
