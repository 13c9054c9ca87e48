using System;
using System.Threading;

namespace SimplePacking.View.Editor
{
    /// <summary>
    /// Provides methods for managing a synchronous operation
    /// </summary>
    public interface IAwait: IDisposable
    {
        /// <summary>
        /// Manages a signal which can be produced to receive notification of cancellation.
        /// </summary>
        CancellationToken CancellationToken { get; }
    }
}
