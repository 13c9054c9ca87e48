/*
 * Registers the editor's signing-token, client-login and project-saving services as singletons, so
 * each container shares one instance of each.
 */
using Microsoft.Extensions.DependencyInjection;
using SimplePacking.Model.Common.Services.Metrics;
using SimplePacking.Model.Common.Services.Signing;
using SimplePacking.Model.Editor.Services.ForProject;
using SimplePacking.Model.Editor.Services.Metrics;
using SimplePacking.Model.Editor.Services.Signing;

namespace SimplePacking.Model.Editor;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Call this on the collection before building the service provider.
    /// </summary>
    public static IServiceCollection AddEditorModel(this IServiceCollection services) =>
        services
            .AddSingleton<ISigningTokenProviderService, SigningTokenProviderService>()
            .AddSingleton<ISpClientProvider, SpClientProvider>()
            .AddSingleton<IProjectSavingService, ProjectSavingService>();
}
