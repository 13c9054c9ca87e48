/*
 * Asynchronous licence operations that report their outcome as FluentResults: reading licence
 * info, registering or renaming a device by its code, and fetching signing token bytes.
 */
using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.Services.License
{
    public interface ILicenseService
    {
        Task<Result<LicenseInfo>> GetLicenseInfoAsync(CancellationToken ct);

        Task<Result> RegisterDeviceAsync(Device device, CancellationToken ct);

        Task<Result> RenameDeviceAsync(string deviceCode, string newDeviceName, CancellationToken ct);

        Task<Result<byte[]>> GetSigningTokenAsync(CancellationToken ct);
    }
}
