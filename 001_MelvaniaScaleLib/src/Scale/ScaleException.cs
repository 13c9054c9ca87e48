/*
 * Exception type of the scale library that carries only a message.
 */
using System;

namespace Melvania.ScaleLib.Scale
{
    public class ScaleException : Exception
    {
        public ScaleException(string message) : base(message) { }
    }
}
