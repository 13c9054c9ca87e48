/*
 * Exposes the current project's barcode-parsing and label settings as a CommonProjectSettings
 * value, and writes such a value back onto the current project held by ICurrentProjectService.
 * Both methods run synchronously and return completed tasks; the cancellation token is not
 * consulted. Changes are applied to the in-memory project only, and nothing here saves it.
 */
using System.Threading.Tasks;
using System.Threading;
using SimplePacking.Model.Common.Services.ForProject;

namespace SimplePacking.Model.Common.Services.Settings;

internal class ProjectSettingsService(ICurrentProjectService currentProjectService) : IProjectSettingsService
{
    public Task<CommonProjectSettings> GetProjectSettingsAsync(CancellationToken cancellationToken)
    {
        // Field names differ between the two shapes: ParceBarcode maps to
        // IsWeightAndProductCodeFromBarcode, and DigitCountAfterComa maps to
        // NumberOfDecimalPlaces. ProjectSettings is handed over as the project's own member rather
        // than rebuilt field by field.
        return Task.FromResult(new CommonProjectSettings
        {
            ProjectName = currentProjectService.Project.Name,
            ParceBarcode = currentProjectService.Project.IsWeightAndProductCodeFromBarcode,
            ProductCodePosition = currentProjectService.Project.ProductCodePosition,
            ProductCodeLength = currentProjectService.Project.ProductCodeLength,
            WeightPosition = currentProjectService.Project.WeightPosition,
            WeightLength = currentProjectService.Project.WeightLength,
            DigitCountAfterComa = currentProjectService.Project.NumberOfDecimalPlaces,
            ProjectSettings = currentProjectService.Project.ProjectSettings,
        });
    }

    public Task SetProjectSettingsAsync(CommonProjectSettings commonProjectSettings, CancellationToken cancellationToken)
    {
        // Requires currentProjectService.Project to be set. The top-level fields are written
        // first, in this order, before the nested ones.
        currentProjectService.Project.Name = commonProjectSettings.ProjectName;
        currentProjectService.Project.IsWeightAndProductCodeFromBarcode = commonProjectSettings.ParceBarcode;
        currentProjectService.Project.ProductCodePosition = commonProjectSettings.ProductCodePosition;
        currentProjectService.Project.ProductCodeLength = commonProjectSettings.ProductCodeLength;
        currentProjectService.Project.WeightPosition = commonProjectSettings.WeightPosition;
        currentProjectService.Project.WeightLength = commonProjectSettings.WeightLength;
        currentProjectService.Project.NumberOfDecimalPlaces = commonProjectSettings.DigitCountAfterComa;
        // Nested settings are copied member by member onto the project's existing ProjectSettings
        // instead of replacing it, so only the members listed here change.
        // commonProjectSettings.ProjectSettings must be non-null; if it is null, the throw happens
        // after the top-level fields above have already been assigned.
        currentProjectService.Project.ProjectSettings.BoxEnabled = commonProjectSettings.ProjectSettings.BoxEnabled;
        currentProjectService.Project.ProjectSettings.BoxLabelHeight = commonProjectSettings.ProjectSettings.BoxLabelHeight;
        currentProjectService.Project.ProjectSettings.BoxLabelWidth = commonProjectSettings.ProjectSettings.BoxLabelWidth;
        currentProjectService.Project.ProjectSettings.BoxRepeats = commonProjectSettings.ProjectSettings.BoxRepeats;
        currentProjectService.Project.ProjectSettings.ContainerEnabled = commonProjectSettings.ProjectSettings.ContainerEnabled;
        currentProjectService.Project.ProjectSettings.PalletLabelHeight = commonProjectSettings.ProjectSettings.PalletLabelHeight;
        currentProjectService.Project.ProjectSettings.PalletLabelWidth = commonProjectSettings.ProjectSettings.PalletLabelWidth;
        currentProjectService.Project.ProjectSettings.ContainerRepeats = commonProjectSettings.ProjectSettings.ContainerRepeats;
        currentProjectService.Project.ProjectSettings.PortionRepeats = commonProjectSettings.ProjectSettings.PortionRepeats;
        currentProjectService.Project.ProjectSettings.Height = commonProjectSettings.ProjectSettings.Height;
        currentProjectService.Project.ProjectSettings.Width = commonProjectSettings.ProjectSettings.Width;
        return Task.CompletedTask;
    }
}
