using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;

namespace SimplePackingDesktop
{
    class PrintTypeComboBoxItem
    {
        public WeightProcessorTypes Value { get; set; }

        /// <summary>
        /// Display text for the weighing mode.
        /// </summary>
        public override string ToString()
        {
            switch (Value)
            {
                case WeightProcessorTypes.Trivial: return "Простой";
                case WeightProcessorTypes.MinWeightLimit: return "Больше или равно заданному значению";
                case WeightProcessorTypes.MinWeightLimitOrZeroPass: return "Проход через 0";
            }

            // Any value not listed above shows the same text as MinWeightLimitOrZeroPass.
            return "Проход через 0";
        }
    }
}
