/*
 * Supplies the metrics client identifier, which is the login from stored license credentials and
 * is fetched again on every call.
 */
using SimplePacking.Model.Common.Services.Metrics;
using SimplePacking.Model.Services.Credentials;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Editor.Services.Metrics;

internal class SpClientProvider: ISpClientProvider
{
    private readonly ICredentialsService _credentialsService;

    public SpClientProvider(ICredentialsService credentialsService)
    {
        _credentialsService = credentialsService;
    }

    public async Task<string?> GetSpClientAsync(CancellationToken ct)
    {
        var creds = await _credentialsService.GetCredentialsAsync<SpLicCreds>(ct);
        // A failed credentials lookup returns null instead of an error, so callers must handle a
        // missing client.
        if (creds.IsSuccess)
        {
            return creds.Value.Login;
        }

        return null;
    }
}
