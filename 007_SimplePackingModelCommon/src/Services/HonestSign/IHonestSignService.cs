/*
 * Asks asynchronously, with cancellation, for the HonestSign product groups and certificates, each
 * returned as an array.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Common.Services.HonestSign;

public interface IHonestSignService
{
    Task<HonestSignProductGroup[]> GetProductGroupsAsync(CancellationToken ct);

    Task<HonestSignCertificate[]> GetCertificatesAsync(CancellationToken ct);
}
