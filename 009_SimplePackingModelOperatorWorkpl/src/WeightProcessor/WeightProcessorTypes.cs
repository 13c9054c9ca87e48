namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    /// <summary>
    /// Правило, по которому вес запускает печать этикетки
    /// </summary>
    public enum WeightProcessorTypes
    {
        BizerbaLike,
        LessThanMinimum,
        ThroughZeroWeight,
        RevisionBased,
    }
}
