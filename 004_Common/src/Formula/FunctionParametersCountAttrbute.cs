/*
 * Tags a method with one integer count, fixed at construction and read through Count; only one is
 * allowed per method, and overriding methods do not inherit it.
 */
using System;

namespace Common.Formula
{
    [AttributeUsageAttribute(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public class FunctionParametersCountAttrbute : Attribute
    {
        readonly int m_count;

        public FunctionParametersCountAttrbute(int count)
        {
            m_count = count;
        }

        public int Count
        {
            get { return m_count; }
        }
    }
}
