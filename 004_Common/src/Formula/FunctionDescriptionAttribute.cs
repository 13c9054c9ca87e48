using System;

namespace Common.Formula
{
    /// <summary>
    /// Описание к функции
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class FunctionDescriptionAttribute : Attribute
    {
        /// <summary>
        /// Описание
        /// </summary>
        readonly string m_description;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="description">Описание</param>
        public FunctionDescriptionAttribute(string description)
        {
            // The text is stored exactly as given. A null is accepted and is later returned
            // unchanged by Description.
            m_description = description;
        }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            // Only one description is allowed per method, and it is not inherited by overriding
            // methods.
            get { return m_description; }
        }
    }
}
