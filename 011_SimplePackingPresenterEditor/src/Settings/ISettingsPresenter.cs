namespace SimplePacking.Presenter.Editor.Settings
{
    /// <summary>
    /// Настройки программы
    /// </summary>
    public interface ISettingsPresenter : IPresenter
    {
    }
}
