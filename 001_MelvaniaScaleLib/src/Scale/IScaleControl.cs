using System;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Интерфейс управления весами
    /// </summary>
    public interface IScaleControl : IDisposable
    {
        /// <summary>
        /// Событие об изменении массы
        /// </summary>
        event EventHandler<WeightChangedEventArgs> WeightChanged;

        /// <summary>
        /// Плагин весов
        /// </summary>
        IScale Scale { get; }

        /// <summary>
        /// Последний полученный вес
        /// </summary>
        WeightInfo Weight { get; }

        /// <summary>
        /// Начать опрос весов
        /// </summary>
        void Start();
    }
}
