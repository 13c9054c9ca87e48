/*
 * Contract for turning successive scale readings, possibly null, into Print events while exposing
 * the latest stored reading.
 */
using System;

using Melvania.ScaleLib.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    public interface IWeightProcessor
    {
        event EventHandler<WeightProcessorPrintEventArgs>? Print;

        WeightInfo? Weight { get; }

        void AddWeigth(WeightInfo? weightInfo);
    }
}
