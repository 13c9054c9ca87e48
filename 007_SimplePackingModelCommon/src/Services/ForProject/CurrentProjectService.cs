/*
 * Holds the current Project in a settable property, without any change notification.
 */
using Common;

namespace SimplePacking.Model.Common.Services.ForProject;

internal class CurrentProjectService : ICurrentProjectService
{
    #region Fields

    public Project Project { get; set; }

    #endregion Fields
}
