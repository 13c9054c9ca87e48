/*
 * Gets a signing token from the license service and keeps a copy in a config file for offline use.
 * A successful online fetch overwrites the stored copy before returning. Only a
 * license-server-unavailable failure falls back to that copy, and other failures pass through with
 * their original errors.
 */
using FluentResults;
using SimplePacking.Model.Common.Services.Config;
using SimplePacking.Model.Common.Services.License;
using SimplePacking.Model.Common.Services.Signing;
using SimplePacking.Model.Services.License;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Editor.Services.Signing;

internal class SigningTokenProviderService: ISigningTokenProviderService
{
    private const string OfflineTokenFileName = "token.dat";

    private readonly ILicenseService _licenseService;
    private readonly IConfigFileProvider _configFileProvider;

    public SigningTokenProviderService(
        ILicenseService licenseService, 
        IConfigFileProvider configFileProvider)
    {
        _licenseService     = licenseService;
        _configFileProvider = configFileProvider;
    }

    public async Task<Result<byte[]>> GetSigningTokenAsync(CancellationToken ct)
    {
        Result<byte[]> tokenResult = await _licenseService.GetSigningTokenAsync(ct);
        if (tokenResult.IsFailed)
        {
            // If no token was ever saved, or it cannot be loaded, the caller gets
            // SigningTokenNotFoundError rather than the server error.
            if (tokenResult.HasError<LicenseServerUnavailableError>())
            {
                Result<byte[]> offlineToken = await _configFileProvider.LoadConfigAsync(
                    OfflineTokenFileName,
                    ct);
                if (offlineToken.IsFailed)
                {
                    return Result.Fail(SigningTokenNotFoundError.Instance);
                }

                return Result.Ok(offlineToken.Value);
            }

            return Result.Fail(tokenResult.Errors);
        }

        // Every successful fetch refreshes the offline copy, so a later outage uses the newest
        // token.
        await _configFileProvider.SaveConfigAsync(
            OfflineTokenFileName,
            tokenResult.Value,
            ct);

        return Result.Ok(tokenResult.Value);
    }
}
