using System;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Аргументы события об изменении массы
    /// </summary>
    public class WeightChangedEventArgs : EventArgs
    {
        /// <summary>
        /// May be null when the scale stops delivering a valid reading.
        /// </summary>
        public readonly Scale.WeightInfo WeightInfo;

        public WeightChangedEventArgs(Scale.WeightInfo info)
        {
            WeightInfo = info;
        }
    }
}
