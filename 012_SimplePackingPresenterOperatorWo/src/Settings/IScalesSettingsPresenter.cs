using SimplePacking.Presenter.Base;

namespace SimplePacking.Presenter.OperatorWorkplace.Settings
{
    /// <summary>
    /// Настройки весов
    /// </summary>
    public interface IScalesSettingsPresenter : IPresenter
    {
    }
}
