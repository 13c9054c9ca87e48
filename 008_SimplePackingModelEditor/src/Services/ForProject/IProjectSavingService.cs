/*
 * Declares the asynchronous contract for writing a project to a named file, taking a cancellation
 * token.
 */
using Common;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Editor.Services.ForProject;

public interface IProjectSavingService
{
    Task SaveProjectToFileAsync(Project project, string fileName, CancellationToken ct);
}
