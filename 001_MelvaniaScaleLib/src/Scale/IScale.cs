using System;
using System.IO;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Плагин весов: читает протокол весов из потока и отдаёт последний прочитанный вес
    /// </summary>
    public interface IScale
    {
        /// <summary>
        /// GUID плагина
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Название модели весов
        /// </summary>
        string GetFriendlyName();

        /// <summary>
        /// Последний прочитанный вес (копия) или null, если его нет
        /// </summary>
        WeightInfo GetWeightInfo();

        /// <summary>
        /// Начать работу с потоком весов; null - закончить работу
        /// </summary>
        void SetStream(Stream stream);
    }
}
