using FluentResults;

namespace SimplePacking.Model.Common.Services.DataPackage
{
    /// <summary>
    /// Ошибка декодирования загружаемого файла
    /// </summary>
    public class DataPackageDecodeError : Error
    {
        /// <summary>
        /// Экземпляр ошибки
        /// </summary>
        public static DataPackageDecodeError Instance { get; } = new DataPackageDecodeError();
    }
}
