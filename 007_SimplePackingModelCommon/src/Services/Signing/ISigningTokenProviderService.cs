using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.Common.Services.Signing
{
    /// <summary>
    /// Источник токена подписи (JWT от SpLic)
    /// </summary>
    public interface ISigningTokenProviderService
    {
        Task<Result<byte[]>> GetSigningTokenAsync(CancellationToken ct);
    }
}
