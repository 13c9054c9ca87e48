namespace SimplePacking.Presenter.Editor.LicenseManagement
{
    /// <summary>
    /// Регистрация нового устройства в лицензии
    /// </summary>
    public interface IAddDevicePresenter : IPresenter
    {
    }
}
