using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.Common.Services.DataPackage
{
    /// <summary>
    /// Работа со сжатием данных
    /// </summary>
    public interface IDataPackageService
    {
        /// <summary>
        /// Создание загрузочного пакета
        /// </summary>
        /// <param name="data">Выгружаемые данные</param>
        /// <param name="ct">Токен отмены</param>
        /// <returns>Датапакет</returns>
        Task<byte[]> CreateDataPackageAsync(
            IReadOnlyCollection<DataPackageFile> data,
            CancellationToken ct
        );

        /// <summary>
        /// Чтение датапакета
        /// </summary>
        /// <param name="data">Выгружаемые данные</param>
        /// <param name="ct">Токен отмены</param>
        /// <returns>Список данных</returns>
        Task<Result<IReadOnlyCollection<DataPackageFile>>> ReadDataPackageAsync(
            byte[] data,
            CancellationToken ct
        );
    }
}
