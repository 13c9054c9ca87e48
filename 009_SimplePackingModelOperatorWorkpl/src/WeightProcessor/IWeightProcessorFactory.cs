/*
 * Contract for creating a weight processor suited to a given scale control, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

using Melvania.ScaleLib.Scale;

namespace SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor
{
    public interface IWeightProcessorFactory
    {
        Task<IWeightProcessor> CreateWeightProcessorAsync(IScaleControl forScale, CancellationToken ct);
    }
}
