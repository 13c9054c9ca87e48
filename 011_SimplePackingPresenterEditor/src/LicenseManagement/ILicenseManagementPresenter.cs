namespace SimplePacking.Presenter.Editor.LicenseManagement
{
    /// <summary>
    /// Управление лицензией: срок действия и зарегистрированные устройства
    /// </summary>
    public interface ILicenseManagementPresenter : IPresenter
    {
    }
}
