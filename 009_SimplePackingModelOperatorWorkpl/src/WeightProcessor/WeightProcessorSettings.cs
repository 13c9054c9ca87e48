/*
 * Settings read by WeightProcessorFactory: the processor type to build, plus the minimum weight
 * and tolerance passed to it.
 */
namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    public class WeightProcessorSettings
    {
        public bool UseWeightProcessor { get; set; }

        public WeightProcessorTypes WeightProcessorType { get; set; }

        public decimal MinWeight { get; set; }

        public decimal Tolerance { get; set; }
    }
}
