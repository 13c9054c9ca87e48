/*
 * Gets and stores the CommonProjectSettings asynchronously: one call returns the current settings,
 * the other saves the given ones, and both accept cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using SimplePacking.Model.Common.Services.ForProject;

namespace SimplePacking.Model.Common.Services.Settings;

public interface IProjectSettingsService
{
    Task<CommonProjectSettings> GetProjectSettingsAsync(CancellationToken cancellationToken);

    Task SetProjectSettingsAsync(CommonProjectSettings commonProjectSettings, CancellationToken cancellationToken);
}
