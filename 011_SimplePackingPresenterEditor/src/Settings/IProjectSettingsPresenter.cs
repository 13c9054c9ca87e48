namespace SimplePacking.Presenter.Editor.Settings
{
    /// <summary>
    /// Настройки текущего проекта
    /// </summary>
    public interface IProjectSettingsPresenter : IPresenter
    {
    }
}
