using FluentResults;

namespace SimplePacking.Model.Common.Services.Credentials
{
    /// <summary>
    /// Ошибка не найденных данных для авторизации
    /// </summary>
    public class CredsNotFoundError : Error
    {
        /// <summary>
        /// Экземпляр ошибки CredsNotFoundError
        /// </summary>
        public static CredsNotFoundError Instance { get; } = new CredsNotFoundError();
    }
}
