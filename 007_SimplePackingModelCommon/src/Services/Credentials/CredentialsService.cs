/*
 * Stores credential objects as encrypted JSON, one config file per type, named after the type; for
 * example, OzonCreds goes to a file named OzonCreds. Saving serializes, encrypts and UTF-8 encodes
 * the object, and loading reverses those steps. A missing file and JSON that deserializes to null
 * both come back as CredsNotFoundError.
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FluentResults;
using Newtonsoft.Json;
using SimplePacking.Model.Common.Services.Config;
using SimplePacking.Model.Common.Services.Encryption;
using SimplePacking.Model.Services.Credentials;

namespace SimplePacking.Model.Common.Services.Credentials
{
    internal class CredentialsService : ICredentialsService
    {
        private readonly IEncryptionService _encryptionService;
        private readonly IConfigFileProvider _configFileProvider;

        public CredentialsService(
            IEncryptionService encryptionService,
            IConfigFileProvider configFileProvider
        )
        {
            _encryptionService = encryptionService;
            _configFileProvider = configFileProvider;
        }

        public async Task<Result<T>> GetCredentialsAsync<T>(CancellationToken ct)
        {
            // typeof(T).Name carries no namespace, so two credential types with the same short
            // name share one file.
            var fileReadResult = await _configFileProvider.LoadConfigAsync(typeof(T).Name, ct);

            if (fileReadResult.HasError<FileNotFoundError>())
                return Result.Fail(CredsNotFoundError.Instance);

            // Only FileNotFoundError is checked above; in FluentResults, reading Value from a
            // failed Result throws, so other load or decrypt failures surface as exceptions.
            string? json = _encryptionService.Decrypt(Encoding.UTF8.GetString(fileReadResult.Value)).Value;

            T? result = JsonConvert.DeserializeObject<T?>(json);

            if (result is null)
                return Result.Fail(CredsNotFoundError.Instance);

            return Result.Ok(result);
        }

        public async Task PutCredentialsAsync<T>(T creds, CancellationToken ct)
        {
            string json = JsonConvert.SerializeObject(creds);

            // Encrypt throws ArgumentException when the JSON exceeds 255 UTF-8 bytes, so a
            // credential object is limited by its serialized size.
            string encryptedCreds = _encryptionService.Encrypt(json);

            byte[] bytes = Encoding.UTF8.GetBytes(encryptedCreds);

            await _configFileProvider.SaveConfigAsync(typeof(T).Name, bytes, ct);
        }
    }
}
