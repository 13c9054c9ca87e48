/*
 * Contract for asynchronously obtaining the device code string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.OperatorWorkplace.Services.Signing
{
	public interface IDeviceCodeProvider
	{
		Task<string> GetDevideCodeAsync(CancellationToken ct);
	}
}
