using FluentResults;

namespace SimplePacking.Model.Common.Services.License
{
    /// <summary>
    /// Ошибка неавторизованного доступа к лицензионному серверу
    /// </summary>
    public class UnathorizedError : Error
    {
        /// <summary>
        /// Экземпляр ошибки неавторизованного доступа
        /// </summary>
        public static UnathorizedError Instance { get; } = new UnathorizedError();
    }
}
