/*
 * Wraps a WeightProcessorTypes value for a combo box, and ToString gives the Russian display label
 * for each weighing mode.
 */
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;

namespace SimplePackingDesktop
{
    class PrintTypeComboBoxItem
    {
        public WeightProcessorTypes Value { get; set; }

        public override string ToString()
        {
            // Each case returns directly, so control only reaches the code after the switch for
            // values not listed.
            switch (Value)
            {
                case WeightProcessorTypes.BizerbaLike: return "Простой";
                case WeightProcessorTypes.LessThanMinimum: return "Больше или равно заданному значению";
                case WeightProcessorTypes.ThroughZeroWeight: return "Проход через 0";
            }

            // Any value not listed above shows the same text as ThroughZeroWeight.
            return "Проход через 0";
        }
    }
}
