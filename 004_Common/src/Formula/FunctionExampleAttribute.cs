using System;

namespace Common.Formula
{
    /// <summary>
    /// Пример использования функциии
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
    public sealed class FunctionExampleAttribute : Attribute
    {
        /// <summary>
        /// Пример
        /// </summary>
        readonly string m_example;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="example">Пример использования</param>
        public FunctionExampleAttribute(string example)
        {
            // A method may carry several of these attributes, since AllowMultiple is true. Each
            // one holds a single example string.
            m_example = example;
        }

        /// <summary>
        /// Пример
        /// </summary>
        public string Example
        {
            // The text is returned exactly as it was passed to the constructor.
            get { return m_example; }
        }
    }
}
