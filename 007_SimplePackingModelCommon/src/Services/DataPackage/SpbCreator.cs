/*
 * Builds .spb package bytes from a project. The project is saved to an in-memory stream and
 * wrapped as a package file. The full variant also fetches a signing token, validates it and adds
 * it as a second file, while the demo variant packs the project alone. A failure in fetching or
 * validating the token stops the build and returns those errors unchanged. Packing itself is left
 * to IDataPackageService.
 */
using System.Threading.Tasks;
using System.IO;
using System.IO.Compression;
using System.Threading;
using FluentResults;
using SimplePacking.Model.Common.Services.Signing;

namespace SimplePacking.Model.Common.Services.DataPackage
{
    internal class SpbCreator : ISpbCreator
    {
        private readonly IDataPackageService _dataPackageService;
        private readonly ISigningTokenProviderService _signingTokenProviderService;
        private readonly ISigningTokenValidatorService _signingTokenValidator;

        public SpbCreator(
            IDataPackageService dataPackageService,
            ISigningTokenProviderService signingTokenProviderService,
            ISigningTokenValidatorService signingTokenValidatorService
        )
        {
            _dataPackageService = dataPackageService;
            _signingTokenProviderService = signingTokenProviderService;
            _signingTokenValidator = signingTokenValidatorService;
        }

        #region ISpbCreator

        public async Task<Result<byte[]>> CreateSbpAsync(global::Common.Project project, CancellationToken ct)
        {
            // The project is serialized before the token is requested, so the cost of saving it is
            // paid even when the token step fails.
            var projectDataFile = await CreateProjectDateFileAsync(project);

            var tokenResult = await _signingTokenProviderService.GetSigningTokenAsync(ct);

            if (tokenResult.IsFailed)
                return Result.Fail(tokenResult.Errors);

            // Validation runs synchronously, and a token that fails it never reaches the package.
            var validateTokenResult = _signingTokenValidator.ValidateToken(tokenResult.Value);

            if (validateTokenResult.IsFailed)
                return Result.Fail(validateTokenResult.Errors);

            var tokenFile = new DataPackageFile(DataPackageWellKnownFiles.TokenFileName, string.Empty, tokenResult.Value);

            // The byte[] returned by the package service converts implicitly into a successful
            // Result<byte[]>.
            return await _dataPackageService.CreateDataPackageAsync(
                new[] { projectDataFile, tokenFile },
                ct
            );
        }

        public async Task<Result<byte[]>> CreateSbpDemoAsync(global::Common.Project project, CancellationToken ct)
        {
            var projectDataFile = await CreateProjectDateFileAsync(project);

            return await _dataPackageService.CreateDataPackageAsync(new[] { projectDataFile }, ct);
        }

        #endregion ISpbCreator ends

        #region Helpers

        /// <summary>
        /// Runs synchronously and returns an already completed task; ToArray copies the buffer out
        /// before the stream is disposed.
        /// </summary>
        private Task<DataPackageFile> CreateProjectDateFileAsync(global::Common.Project project)
        {
            using (var memoryStream = new MemoryStream())
            {
                project.SaveToStream(memoryStream);

                return Task.FromResult(new DataPackageFile(DataPackageWellKnownFiles.LegacyProjectFileName, string.Empty, memoryStream.ToArray()));
            }
        }

        #endregion Helpers ends
    }
}
