/*
 * Event data with a property's name and its values before and after a change, as BaseShapeLabel
 * raises when ZIndex is set.
 */
using System;

namespace Common
{
    public class PropertyChangedEx : EventArgs
    {
        public PropertyChangedEx(string propertyName, object beforeValue, object afterValue)
        {
            PropertyName = propertyName;
            BeforeValue = beforeValue;
            AfterValue = afterValue;
        }

        public string PropertyName { get; }

        public object BeforeValue { get; }

        public object AfterValue { get; }
    }
}
