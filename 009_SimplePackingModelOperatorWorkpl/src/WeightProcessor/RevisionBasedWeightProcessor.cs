using System;

using Melvania.ScaleLib.Scale;

using Microsoft.Extensions.Logging;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    /// <summary>
    /// For scales that number their weighings: prints when a reading carries a new revision, the
    /// first reading only sets the starting revision.
    /// </summary>
    sealed class RevisionBasedWeightProcessor : IWeightProcessor
    {
        private readonly ILogger _logger;

        public WeightInfo Weight { get; private set; }

        public event EventHandler<WeightProcessorPrintEventArgs>? Print;

        public RevisionBasedWeightProcessor(ILogger<RevisionBasedWeightProcessor> logger)
        {
            _logger = logger;
        }

        public void AddWeigth(WeightInfo weightInfo)
        {
            var previous = Weight;
            Weight = weightInfo;
            if (weightInfo == null || previous == null || weightInfo.Revision == previous.Revision)
            {
                return;
            }

            _logger.LogTrace("Rising Print event with weight {Weight} revision {Revision}", weightInfo, weightInfo.Revision);
            Print?.Invoke(this, new WeightProcessorPrintEventArgs(weightInfo));
        }
    }
}
