/*
 * Raises one Print per load cycle: a reading below the minimum arms the processor, and the next
 * stable reading at or above the minimum prints and disarms it.
 */
using System;

using Melvania.ScaleLib.Scale;

using Microsoft.Extensions.Logging;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    public class LessThanMinimumWeightProcessor : IWeightProcessor
    {
        private readonly ILogger _logger;
        private readonly decimal _minimumWeight;
        private bool _wasMinimum;

        public WeightInfo? Weight { get; private set; }
        public event EventHandler<WeightProcessorPrintEventArgs> Print;

        public LessThanMinimumWeightProcessor(decimal minimumWeight, ILogger<LessThanMinimumWeightProcessor> logger)
        {
            // A zero minimum becomes 0.000001 so that a reading of exactly 0 still counts as below
            // the minimum and arms the processor.
            _minimumWeight = minimumWeight == 0m ? 0.000001m : minimumWeight;
            _logger = logger;
            _logger.LogTrace("minimumWeight {MinWeight}", minimumWeight);
        }

        public void AddWeigth(WeightInfo? weightInfo)
        {
            // Every reading, including null, becomes Weight; a null returns without changing the
            // armed state.
            Weight = weightInfo;
            if (Weight == null)
            {
                return;
            }

            // Starts disarmed, so a load already on the scale does not print until the weight has
            // first dropped below the minimum; arming does not require stability.
            if (!_wasMinimum)
            {
                if (weightInfo!.Weight < _minimumWeight)
                {
                    _wasMinimum = true;
                    _logger.LogTrace("Minimum weight reached {Weight}", weightInfo);
                }
                return;
            }
            else
            {
                if (weightInfo!.Weight >= _minimumWeight &&
                    weightInfo.StableState == StableState.Stable)
                {
                    _logger.LogTrace("Rising Print event with weight {Weight}", weightInfo);
                    _wasMinimum = false;
                    Print?.Invoke(this, new WeightProcessorPrintEventArgs(weightInfo));
                }
            }
        }
    }
}
