namespace SimplePacking.Presenter.Editor.Settings
{
    /// <summary>
    /// О программе
    /// </summary>
    public interface IAboutPresenter : IPresenter
    {
    }
}
