using System;

namespace Common
{
    /// <summary>
    /// The project file was written by a version of the application this one cannot read.
    /// </summary>
    [Serializable]
    public class IncompatibleVersionException : Exception
    {
        public IncompatibleVersionException()
            : base("Несовместимые версии проекта и приложения")
        {
        }
    }
}
