/*
 * Reads SpbProjectSettings on every call and delegates to ISpbProjectLoaderService only when the
 * cache is empty or holds another file name.
 */
using System.Threading;
using System.Threading.Tasks;
using FluentResults;
using SimplePacking.Model.Common.Services.Settings;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// Gives the project of the .spb file saved in SpbProjectSettings; it is loaded once per file
	/// name and kept.
	/// </summary>
	internal class SpbProjectProviderService : ISpbProjectProviderService
	{
		private readonly ISettingsService _settingsService;
		private readonly ISpbProjectLoaderService _spbProjectLoaderService;
		/// <summary>
		/// Holds only successful loads; a failed load leaves the previous project here, but because
		/// its name differs from the setting it is not returned.
		/// </summary>
		private SpbProject _spbProject;

		public SpbProjectProviderService(ISettingsService settingsService, ISpbProjectLoaderService spbProjectLoaderService)
		{
			_settingsService = settingsService;
			_spbProjectLoaderService = spbProjectLoaderService;
		}

		public async Task<Result<SpbProject>> GetSpbProjectAsync(CancellationToken ct = default)
		{
			var settingsResult = await _settingsService.GetSettingsAsync<SpbProjectSettings>(ct);
			if (settingsResult.IsFailed)
				return Result.Fail(settingsResult.Errors);

			var fileName = settingsResult.Value.SpbFileName;
			// A null or empty name fails without calling the loader.
			if (string.IsNullOrEmpty(fileName))
				return Result.Fail(SpbFileProjectNotFoundError.Instance);

			// Names are compared exactly, so the same file written with different case or path
			// form is loaded again.
			if (_spbProject != null && _spbProject.FileName == fileName)
				return Result.Ok(_spbProject);

			var loadResult = await _spbProjectLoaderService.LoadSpbProjectAsync(fileName, ct);
			if (loadResult.IsSuccess)
				_spbProject = loadResult.Value;

			return loadResult;
		}
	}
}
