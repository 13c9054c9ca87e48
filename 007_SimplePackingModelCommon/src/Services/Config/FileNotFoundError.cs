using FluentResults;

namespace SimplePacking.Model.Common.Services.Config
{
    /// <summary>
    /// Ошибка отсутствия файла
    /// </summary>
    public class FileNotFoundError : Error
    {
        /// <summary>
        /// Экземпляр ошибки FileNotFoundError
        /// </summary>
        public static FileNotFoundError Instance { get; } = new FileNotFoundError();
    }
}
