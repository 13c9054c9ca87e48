/*
 * Disposable handle returned by IView.Await that exposes a CancellationToken.
 */
using System;
using System.Threading;

namespace SimplePacking.View.Base
{
    public interface IAwait : IDisposable
    {
        CancellationToken CancellationToken { get; }        
    }
}
