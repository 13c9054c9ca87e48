/*
 * Guard for designer-only constructors: it throws InvalidOperationException whenever the flag
 * passed in is false.
 */
using System;

namespace SimplePackingDesktop.Extentions
{
    static class ExceptionExtensions
    {
        public static void ThrowIfNotDesignMode(bool designMode)
        { 
            if(!designMode)
            {
                throw new InvalidOperationException("This ctor is only for desing mode");
            }
        }
    }
}
