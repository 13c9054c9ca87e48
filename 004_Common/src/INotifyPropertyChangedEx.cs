using System;

namespace Common
{
    /// <summary>
    /// Tells about a changed property together with its value before and after the change, so the change can be
    /// undone.
    /// </summary>
    public interface INotifyPropertyChangedEx
    {
        event EventHandler<PropertyChangedEx> PropertyChangedEx;
    }
}
