using System;
using System.IO;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Соединение с весами
    /// </summary>
    internal interface IScaleConnection : IDisposable
    {
        /// <summary>
        /// Открыть соединение
        /// </summary>
        void Open();

        /// <summary>
        /// Поток открытого соединения
        /// </summary>
        Stream GetStream();
    }
}
