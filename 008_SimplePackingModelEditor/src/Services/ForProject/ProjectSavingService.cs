/*
 * Saves a project to disk and then reports to the metrics service which of its features are in
 * use. The file write happens synchronously before any metric call, so a failing save throws
 * before anything is reported. The three collectors then run one after another, each awaiting
 * every registration in turn. Labels are reported once per label template with their size and
 * kind, while marking-log and settings features are reported only when their flags are on.
 */
using Common;
using SimplePacking.Model.Editor.Services.Metrics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Editor.Services.ForProject;

internal class ProjectSavingService: IProjectSavingService
{
    private readonly ISpMetricsService _spMetricsService;

    public ProjectSavingService(ISpMetricsService spMetricsService)
    {
        _spMetricsService = spMetricsService;
    }

    public Task SaveProjectToFileAsync(Project project, string fileName, CancellationToken ct)
    {
        // The save runs on the caller's thread, so an exception here reaches the caller directly
        // rather than through the returned task.
        project.Save(fileName);

        return CollectMetricsAsync(project, ct);
    }

    private async Task CollectMetricsAsync(Project project, CancellationToken ct)
    {
        // These are awaited in sequence, so cancellation or a failure in one collector skips the
        // later ones.
        await CollectLabelignMetricsAsync(project, ct);
        await CollectMarkingLogMetricsAsync(project, ct);
        await CollectProjectSettingsMetricsAsync(project, ct);
    }

    private async Task CollectLabelignMetricsAsync(Project project, CancellationToken ct)
    {
        // Each label template across all templates yields one registration; a 100 by 60 template
        // sends the size value "100x60".
        foreach (var template in project.Templates.SelectMany(t => t.LabelTemplate2024s))
        {
            // This stays null when the template is none of portion, box or pallet, and is then
            // sent as a null type value.
            string? templateType = null;
            if (template.IsPortionTemplate)
            {
                templateType = SimplePackingFeatures.Project.Labeling.LabelTemplateTypePortion;
            }
            else if (template.IsBoxTemplate)
            {
                templateType = SimplePackingFeatures.Project.Labeling.LabelTemplateTypeBox;
            }
            else if (template.IsPalletTemplate)
            {
                templateType = SimplePackingFeatures.Project.Labeling.LabelTemplateTypePallet;
            }

            await _spMetricsService.RegisterFeatureUsingAsync(
                SimplePackingFeatures.Project.Labeling.LabelSize,
                ct,
                new KeyValuePair<string, object>(
                    SimplePackingFeatures.Project.Labeling.LabelSizeParam,
                    $"{template.Width}x{template.Height}"),
                new KeyValuePair<string, object>(
                    SimplePackingFeatures.Project.Labeling.LabelTemplateTypeParam,
                    templateType));
        }
    }

    private async Task CollectMarkingLogMetricsAsync(Project project, CancellationToken ct)
    {
        if (project.UseMarkingLog)
        {
            await _spMetricsService.RegisterFeatureUsingAsync(
                SimplePackingFeatures.Project.MarkingLog.Using,
                ct);
        }
    }

    private async Task CollectProjectSettingsMetricsAsync(Project project, CancellationToken ct)
    {
        if (project.ProjectSettings.BoxEnabled)
        {
            await _spMetricsService.RegisterFeatureUsingAsync(
                SimplePackingFeatures.Project.Settings.MarkingBoxes,
                ct);
        }

        if (project.ProjectSettings.ContainerEnabled)
        {
            await _spMetricsService.RegisterFeatureUsingAsync(
                SimplePackingFeatures.Project.Settings.MarkingPallets,
                ct);
        }

        if (project.ProjectSettings.OperatorEnabled)
        {
            await _spMetricsService.RegisterFeatureUsingAsync(
                SimplePackingFeatures.Project.Settings.UseOperators,
                ct);
        }

        if (project.IsWeightAndProductCodeFromBarcode)
        {
            await _spMetricsService.RegisterFeatureUsingAsync(
                SimplePackingFeatures.Project.Settings.UseBarcodeScannerAsInput,
                ct);
        }
    }
}
