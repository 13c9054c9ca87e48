using Common;

namespace SimplePacking.Model.Common.Services.ForProject;

/// <summary>
/// Проект, с которым сейчас работает программа
/// </summary>
public interface ICurrentProjectService
{
    Project Project { get; set; }
}
