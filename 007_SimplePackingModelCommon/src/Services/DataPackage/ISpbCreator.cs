using System.Threading.Tasks;
using System.IO.Compression;
using System.Threading;
using FluentResults;
using SimplePacking.Model.Common.Services.Signing;

namespace SimplePacking.Model.Common.Services.DataPackage
{
    /// <summary>
    /// Создатель обменного .spb файла
    /// </summary>
    public interface ISpbCreator
    {
        /// <summary>
        /// Создание .spb для загрузки на сервер
        /// </summary>
        /// <param name="project">Проект для выгрузки</param>
        /// <param name="ct">Объект для отмены операции</param>
        Task<Result<byte[]>> CreateSbpAsync(global::Common.Project project, CancellationToken ct);

        /// <summary>
        /// Создание .spb для выгрузки на флешку
        /// </summary>
        /// <param name="project">Проект для выгрузки</param>
        /// <param name="ct">Объект для отмены операции</param>
        Task<Result<byte[]>> CreateSbpDemoAsync(global::Common.Project project, CancellationToken ct);
    }
}
