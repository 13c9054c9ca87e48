/*
 * Tags a method with one name string, set once by the constructor and read back through Name;
 * allowed once per method and not inherited.
 */
using System;

namespace Common.Formula
{
    [AttributeUsageAttribute(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class FunctionNameAttribute : Attribute
    {
        readonly string m_name;
        public FunctionNameAttribute(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }
    }
}
