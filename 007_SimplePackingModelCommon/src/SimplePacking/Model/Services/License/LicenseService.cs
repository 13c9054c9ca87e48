/*
 * Client for the licensing server: it reads license info, registers and renames devices, and
 * fetches the signing token that SigningTokenValidatorService later checks. Each public method
 * first loads the stored SpLicCreds and returns CredsNotFoundError when none exist. It then opens
 * a fresh WebClient with basic authentication, disposed when the method ends. HTTP failures go
 * through HandleWebExpection, which maps 401 and 404 to UnathorizedError and anything else to
 * LicenseServerUnavailableError. The cancellation token reaches only the credentials lookup.
 */
using System;
using System.Net;
using FluentResults;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SimplePacking.Model.Common.Services.Credentials;
using SimplePacking.Model.Common.Services.License;
using SimplePacking.Model.Services.Credentials;
using System.Threading;
using System.Threading.Tasks;
using System.Text;

namespace SimplePacking.Model.Services.License
{
    internal class LicenseService : ILicenseService
    {
        private const string DefaultLicensingServer = "https://licensing.example";

        private readonly string LicenseApiBaseUrl;

        private readonly string TokenApiBaseUrl;

        private readonly ICredentialsService _credentialsService;
        private readonly ILogger _logger;

        public LicenseService(ICredentialsService credentialsService, ILogger<LicenseService> logger, IConfiguration configuration)
        {
            _credentialsService = credentialsService;
            _logger = logger;

            // The server can be set in the program's configuration (Servers:Licensing).
            var licensingServer = configuration["Servers:Licensing"] ?? DefaultLicensingServer;
            // With Servers:Licensing set to S, license calls go to S/api/license/... and the token
            // call goes to S/api/token.
            LicenseApiBaseUrl = $"{licensingServer}/api/license";
            TokenApiBaseUrl = $"{licensingServer}/api/token";
        }

        public async Task<Result<LicenseInfo>> GetLicenseInfoAsync(CancellationToken ct)
        {
            var credsRes = await _credentialsService.GetCredentialsAsync<SpLicCreds>(ct);
            // Only the not-found case is turned into a result at this point.
            if (credsRes.HasError<CredsNotFoundError>())
            {
                _logger.LogError("Failed to get license: CredsNotFound");
                return Result.Fail(CredsNotFoundError.Instance);
            }

            using var client = CreateHttpClient(credsRes.Value);
            var uri = new Uri($"{LicenseApiBaseUrl}/info");

            try
            {
                var resp = await client.DownloadStringTaskAsync(uri);
                var licenseInfo = JsonConvert.DeserializeObject<LicenseInfo>(resp);
                // A body of JSON null yields a successful result whose value is null.
                return Result.Ok(licenseInfo);
            }
            catch (WebException exp)
            {
                return HandleWebExpection(exp);
            }
            catch (Exception exp)
            {
                _logger.LogError(exp, "Failed to get license");
                // Unlike the other methods, unexpected failures here surface as ExceptionalError
                // rather than LicenseServerUnavailableError.
                return Result.Fail(new ExceptionalError(exp));
            }
        }

        public async Task<Result> RegisterDeviceAsync(Device device, CancellationToken ct)
        {
            var credsRes = await _credentialsService.GetCredentialsAsync<SpLicCreds>(ct);
            if (credsRes.HasError<CredsNotFoundError>())
            {
                _logger.LogError("Failed to register device: CredsNotFound");
                return Result.Fail(CredsNotFoundError.Instance);
            }

            using var client = CreateHttpClient(credsRes.Value);
            var uri = new Uri($"{LicenseApiBaseUrl}/register?DeviceCode={device.DeviceCode}&Name={Uri.EscapeDataString(device.Name)}");

            try
            {
                // UploadStringTaskAsync sends a POST by default; with an empty body, all the data
                // travels in the query string.
                await client.UploadStringTaskAsync(uri, "");
                return Result.Ok();
            }
            catch (WebException exp)
            {
                return HandleWebExpection(exp);
            }
            catch (Exception exp)
            {
                _logger.LogError(exp, "Failed to register device");
                return Result.Fail(LicenseServerUnavailableError.Instance);
            }
        }

        public async Task<Result> RenameDeviceAsync(string deviceCode, string newDeviceName, CancellationToken ct)
        {
            var credsRes = await _credentialsService.GetCredentialsAsync<SpLicCreds>(ct);
            if (credsRes.HasError<CredsNotFoundError>())
            {
                _logger.LogError("Failed to rename device: CredsNotFound");
                return Result.Fail(CredsNotFoundError.Instance);
            }

            using var client = CreateHttpClient(credsRes.Value);
            // As in registration, only the new name is escaped.
            var uri = new Uri($"{LicenseApiBaseUrl}/rename?DeviceCode={deviceCode}&Name={Uri.EscapeDataString(newDeviceName)}");

            try
            {
                await client.UploadStringTaskAsync(uri, "");
                return Result.Ok();
            }
            catch (WebException exp)
            {
                return HandleWebExpection(exp);
            }
            catch (Exception exp)
            {
                _logger.LogError(exp, "Failed to rename device");
                return Result.Fail(LicenseServerUnavailableError.Instance);
            }
        }

        public async Task<Result<byte[]>> GetSigningTokenAsync(CancellationToken ct)
        {
            var credsRes = await _credentialsService.GetCredentialsAsync<SpLicCreds>(ct);
            if (credsRes.HasError<CredsNotFoundError>())
            {
                _logger.LogError("Failed to get token: CredsNotFound");
                return Result.Fail(CredsNotFoundError.Instance);
            }

            using var client = CreateHttpClient(credsRes.Value);
            var uri = new Uri(TokenApiBaseUrl ?? "");

            try
            {
                var resp = await client.DownloadStringTaskAsync(uri);
                var body = JsonConvert.DeserializeObject<TokenResponse>(resp);
                // The token is returned as UTF-8 bytes, the form SigningTokenValidatorService
                // decodes before validation.
                if (body?.Token != null)
                {
                    return Result.Ok(Encoding.UTF8.GetBytes(body.Token));
                }

                // Caught by the general handler below, which logs it and reports
                // LicenseServerUnavailableError.
                throw new InvalidOperationException("SpLic return 200ok, but the response body was unexpected format");
            }
            catch (WebException exp)
            {
                return HandleWebExpection(exp);
            }
            catch (Exception exp)
            {
                _logger.LogError(exp, "Failed to get token");
                return Result.Fail(LicenseServerUnavailableError.Instance);
            }
        }

        private WebClient CreateHttpClient(SpLicCreds creds)
        {
            // Credentials are joined as Login:Password, UTF-8 encoded and Base64-encoded. A null
            // part becomes empty; for example, Login a and Password null give "a:", which is sent
            // as YTo=.
            var auth = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{creds.Login}:{creds.Password}"));
            var client = new WebClient
            {
                Encoding = Encoding.UTF8,
            };
            // Under the HTTP standard, authentication scheme names are matched case-insensitively,
            // so lowercase basic stands for Basic.
            client.Headers.Add("Authorization", $"basic {auth}");
            return client;
        }

        private Result HandleWebExpection(WebException exp)
        {
            // Response is null for failures with no HTTP reply, such as timeouts or
            // name-resolution errors. Those fall through to LicenseServerUnavailableError, with a
            // null status in the log.
            var httpResp = exp.Response as HttpWebResponse;

            // A 404 is treated the same as a 401, so both produce UnathorizedError.
            if (httpResp?.StatusCode == HttpStatusCode.Unauthorized || httpResp?.StatusCode == HttpStatusCode.NotFound)
            {
                _logger.LogError("SpLic returns: Unauthorized");
                return Result.Fail(UnathorizedError.Instance);
            }

            _logger.LogError("SpLic returns: {HttpStatus}", httpResp?.StatusCode);
            return Result.Fail(LicenseServerUnavailableError.Instance);
        }

        /// <summary>
        /// The shape of the token endpoint's JSON reply. Newtonsoft matches the Token property name
        /// case-insensitively, so a "token" field also fills it.
        /// </summary>
        private class TokenResponse
        {
            public string? Token { get; set; }
        }
    }
}
