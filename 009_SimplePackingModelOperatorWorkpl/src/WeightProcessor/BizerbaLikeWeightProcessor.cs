/*
 * Turns a stream of scale readings into Print events, raising one whenever a stable reading at or
 * above the minimum weight replaces the stored reading.
 */
using System;

using Melvania.ScaleLib.Scale;

using Microsoft.Extensions.Logging;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    sealed class BizerbaLikeWeightProcessor : IWeightProcessor
    {
        readonly decimal _minWeight;
        readonly decimal _tolerance;
        private readonly ILogger _logger;

        public WeightInfo Weight { get; private set; }

        public event EventHandler<WeightProcessorPrintEventArgs>? Print;


        public BizerbaLikeWeightProcessor(decimal minWeight, decimal tolerance, ILogger<BizerbaLikeWeightProcessor> logger)
        {
            _minWeight = minWeight;
            _tolerance = tolerance;
            _logger = logger;
            _logger.LogTrace("minWeight {MinWeight} and tolerance {Tolerance}", minWeight, tolerance);
        }

        public void AddWeigth(WeightInfo weightInfo)
        {
            // Null clears the stored reading, so the next reading is treated as a first one.
            if (weightInfo == null)
            {
                Weight = null;
                return;
            }

            if (weightInfo.Equals(Weight))
            {
                return;
            }

            // A first reading is only stored and never prints.
            if (Weight == null)
            {
                Weight = weightInfo;
                return;
            }

            // Small changes against a stable stored reading are ignored: with tolerance 0.005 and
            // a stable 1.000, a reading of 1.003 does nothing, while 1.010 replaces it and prints
            // if stable.
            if (Math.Abs(weightInfo.Weight - Weight.Weight) < _tolerance
                && Weight.StableState == StableState.Stable)
            {
                return;
            }

            Weight = weightInfo;

            if (weightInfo.StableState == StableState.Stable && weightInfo.Weight >= _minWeight)
            {
                _logger.LogTrace("Rising Print event with weight {Weight}", weightInfo);
                Print?.Invoke(this, new WeightProcessorPrintEventArgs(weightInfo));
            }
        }
    }
}
