/*
 * Carries the reading that triggered a Print event from a weight processor to its subscribers.
 */
using System;

using Melvania.ScaleLib.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    public class WeightProcessorPrintEventArgs : EventArgs
    {
        public readonly WeightInfo Weight;

        public WeightProcessorPrintEventArgs(WeightInfo inf)
        {
            Weight = inf;
        }
    }
}
