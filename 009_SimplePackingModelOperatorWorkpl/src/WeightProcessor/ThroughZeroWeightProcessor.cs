/*
 * Raises Print when a stable reading above the minimum follows a stable reading at or below it;
 * unstable readings never change the state.
 */
using System;

using Melvania.ScaleLib.Scale;

using Microsoft.Extensions.Logging;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    public class ThroughZeroWeightProcessor : IWeightProcessor
    {
        private readonly ILogger _logger;

        readonly decimal m_minWeight;
        bool m_wasNull = false;

        public WeightInfo Weight { get; private set; }

        public event EventHandler<WeightProcessorPrintEventArgs>? Print;

        public ThroughZeroWeightProcessor(decimal minWeight, ILogger<ThroughZeroWeightProcessor> logger)
        {
            m_minWeight = minWeight;
            _logger = logger;
        }

        public void AddWeigth(WeightInfo info)
        {
            // Null readings clear Weight but keep the armed flag.
            Weight = info;
            if (Weight == null)
            {
                return;
            }

            // With a minimum of 0.05: a stable 0.02 arms, an unstable 1.2 does nothing, and a
            // stable 1.2 prints and disarms, so a second stable 1.2 does not print again.
            if (m_wasNull && Weight.Weight > m_minWeight && Weight.StableState == StableState.Stable)
            {
                _logger.LogTrace("Rising Print event with weight {Weight}", Weight);
                m_wasNull = false;
                Print?.Invoke(this, new WeightProcessorPrintEventArgs(Weight));
            }
            else if (Weight.Weight <= m_minWeight && Weight.StableState == StableState.Stable)
            {
                _logger.LogTrace("Zero-weigh is reached {Weight}", Weight);
                m_wasNull = true;
            }
        }
    }
}
