using SimplePacking.Presenter.Base;

namespace SimplePacking.Presenter.OperatorWorkplace.Settings
{
    /// <summary>
    /// Поиск подключенных весов; найденные весы сохраняются в настройках
    /// </summary>
    public interface IScalesAutoDetectPresenter : IPresenter
    {
    }
}
