using System.Reflection;

namespace Common.Formula
{
    /// <summary>
    /// Информация о функции
    /// </summary>
    public class FunctionInfo
    {
        /// <summary>
        /// Метод
        /// </summary>
        public MethodInfo Method;
        /// <summary>
        /// Название
        /// </summary>
        public string Name;
        /// <summary>
        /// Описание
        /// </summary>
        public string Description;
        /// <summary>
        /// Примеры
        /// </summary>
        public string[] Examples;
        /// <summary>
        /// Количество параметров
        /// </summary>
        public int ParametersCount;

        /// <summary>
        /// Конструктор
        /// </summary>
        public FunctionInfo()
        { }
    }
}
