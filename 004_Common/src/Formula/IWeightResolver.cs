namespace Common.Formula
{
    /// <summary>
    /// Answers WEIGHT(): the weight being registered.
    /// </summary>
    public interface IWeightResolver
    {
        decimal GetWeight();
    }
}
