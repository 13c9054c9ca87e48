using FluentResults;

namespace SimplePacking.Model.Common.Services.License
{
    /// <summary>
    /// Ошибка недоступности лицензионного сервера
    /// </summary>
    public class LicenseServerUnavailableError : Error
    {
        /// <summary>
        /// Экземпляр ошибки недоступности лицензионного сервера
        /// </summary>
        public static LicenseServerUnavailableError Instance { get; } = new LicenseServerUnavailableError();
    }
}
