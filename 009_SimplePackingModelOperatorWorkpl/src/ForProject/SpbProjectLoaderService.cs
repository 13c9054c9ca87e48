/*
 * Loads a project from a packaged .spb file for use on this workstation. IDataPackageService
 * unpacks the file bytes, and the token and project entries are picked out by name. The token is
 * checked against this device's code before any project data is touched. Only after that is the
 * project XML written to a temporary file and parsed by Project.Load with the fonts service. Every
 * failure comes back as a failed Result rather than an exception. The returned SpbProject carries
 * the token's expiry in local time.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.Fonts;
using FluentResults;
using Microsoft.Extensions.Logging;
using SimplePacking.Model.Common.Services.DataPackage;
using SimplePacking.Model.Common.Services.Signing;
using SimplePacking.Model.OperatorWorkplace.Services.Signing;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// Reads the .spb package, checks its token.dat for this device and loads its project.xml.
	/// </summary>
	internal class SpbProjectLoaderService : ISpbProjectLoaderService
	{
		private readonly IDataPackageService _dataPackageService;
		private readonly ISigningTokenValidatorService _signingTokenValidatorService;
		private readonly IDeviceCodeProvider _deviceCodeProvider;
		private readonly IFontsService _fontsService;
		private readonly ILogger _logger;

		public SpbProjectLoaderService(
			IDataPackageService dataPackageService,
			ISigningTokenValidatorService signingTokenValidatorService,
			IDeviceCodeProvider deviceCodeProvider,
			IFontsService fontsService,
			ILogger<SpbProjectLoaderService> logger)
		{
			_dataPackageService = dataPackageService;
			_signingTokenValidatorService = signingTokenValidatorService;
			_deviceCodeProvider = deviceCodeProvider;
			_fontsService = fontsService;
			_logger = logger;
		}

		public async Task<Result<SpbProject>> LoadSpbProjectAsync(string fileName, CancellationToken ct = default)
		{
			// A missing file gives the same SpbFileProjectNotFoundError that the provider returns
			// for an empty file name.
			if (!File.Exists(fileName))
			{
				_logger.LogError("Spb project file {FileName} not found", fileName);
				return Result.Fail(SpbFileProjectNotFoundError.Instance);
			}

			var packageResult = await _dataPackageService.ReadDataPackageAsync(File.ReadAllBytes(fileName), ct);
			if (packageResult.IsFailed)
				return Result.Fail(packageResult.Errors);

			// Names are compared exactly and case-sensitively; if the package holds the name
			// twice, the first entry is used.
			var tokenFile = packageResult.Value.FirstOrDefault(f => f.FileName == DataPackageWellKnownFiles.TokenFileName);
			if (tokenFile == null)
				return Result.Fail(new RequiredFileMissedError(DataPackageWellKnownFiles.TokenFileName));

			var projectFile = packageResult.Value.FirstOrDefault(f => f.FileName == DataPackageWellKnownFiles.LegacyProjectFileName);
			if (projectFile == null)
				return Result.Fail(new RequiredFileMissedError(DataPackageWellKnownFiles.LegacyProjectFileName));

			var deviceCode = await _deviceCodeProvider.GetDevideCodeAsync(ct);
			// The token is checked before the project is written out, so a package for another
			// device never reaches the disk or the parser.
			var validationResult = _signingTokenValidatorService.ValidateTokenToUseOnDevice(tokenFile.Data, deviceCode, out var expiresAt);
			if (validationResult.IsFailed)
			{
				_logger.LogError("Token of {FileName} is not valid for this device: {Errors}", fileName, validationResult.Errors);
				return Result.Fail(validationResult.Errors);
			}

			// Project.Load reads a file; any name but .sppa is read as plain project XML.
			var projectXmlPath = Path.GetTempFileName();
			// Anything thrown while writing, parsing or building the result is logged and turned
			// into LegacyProjectLoadingError, and the finally block removes the temporary file on
			// success and failure alike.
			try
			{
				File.WriteAllBytes(projectXmlPath, projectFile.Data);

				var project = new Project();
				project.Load(projectXmlPath, _fontsService);

				return Result.Ok(new SpbProject(fileName, project, expiresAt.Value.ToLocalTime()));
			}
			catch (Exception exp)
			{
				_logger.LogError(exp, "Failed to load project from {FileName}", fileName);
				return Result.Fail(new LegacyProjectLoadingError(exp));
			}
			finally
			{
				File.Delete(projectXmlPath);
			}
		}
	}
}
