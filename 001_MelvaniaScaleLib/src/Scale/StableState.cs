namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Стабильность показаний весов
    /// </summary>
    public enum StableState
    {
        Unknown,
        Stable,
        Unstable,
    }
}
