using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Предоставляет интерфейсы поддерживаемых весов
    /// </summary>
    public static class ScaleEnumerator
    {
        /// <summary>
        /// Получить интерфейсы поддерживаемых весов
        /// </summary>
        /// <returns>Перечислитель для интерфейсов поддерживаемых весов</returns>
        public static IEnumerable<Scale.IScale> Enumerate()
        {
            // Every call creates new instances, so each caller gets its own plugin state.
            var iscaleType = typeof(Scale.IScale);

            // Обойти все типы сборки
            foreach (var type in typeof(ScaleEnumerator).Assembly.GetTypes())
            {
                // Пропускаем сам интерфейс весов
                if (type == iscaleType || type == typeof(Scale.IScaleSupportVariables))
                    continue;

                // Если реализуется нужный интерфейс, то возвращаем его экземпляр
                if (iscaleType.IsAssignableFrom(type))
                    yield return Activator.CreateInstance(type) as Scale.IScale;
            }
        }

        /// <summary>
        /// Получить интерфейс весов по GUID плагина
        /// </summary>
        /// <param name="guidString">Текстовое представление GUID  плагина</param>
        /// <returns>Интерфейс весов</returns>
        public static Scale.IScale GetScaleById(string guidString)
        {
            // Guid.Parse throws FormatException on malformed text.
            return ScaleEnumerator.GetScaleById(Guid.Parse(guidString));
        }

        /// <summary>
        /// Получить интерфейс весов по GUID плагина
        /// </summary>
        /// <param name="guid">GUID плагина</param>
        /// <returns>Интерфейс весов</returns>
        public static Scale.IScale GetScaleById(Guid guid)
        {
            // Returns null if no plugin has this Id; instantiation stops at the first match.
            return ScaleEnumerator.Enumerate().FirstOrDefault(s => s.Id == guid);
        }
    }
}
