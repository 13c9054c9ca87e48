using System;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePackingDesktop
{
    /// <summary>
    /// The current time from this computer's clock.
    /// </summary>
    public class ComputerDateTimeProvider
    {
        public Task<DateTime> GetCurrentDateTimeAsync(CancellationToken ct) => Task.FromResult(DateTime.Now);
    }
}
