/*
 * Records one property change of an object and replays it by setting the named public instance
 * property back to its before or after value through reflection.
 */
using System.Linq;

namespace SimplePacking.History
{
    public class PropertyChangedHistory : HistoryItem
    {
        public readonly object Source;
        public readonly string PropertyName;
        public readonly object BeforeValue;
        public readonly object AfterValue;
        public PropertyChangedHistory(object source, string property, object before, object after)
        {
            Source = source;
            PropertyName = property;
            BeforeValue = before;
            AfterValue = after;
        }

        public override void Undo()
        {
            var property = GetPropertyForName();
            property.SetValue(Source, BeforeValue);
        }

        public override void Redo()
        {
            var property = GetPropertyForName();
            property.SetValue(Source, AfterValue);
        }

        private System.Reflection.PropertyInfo GetPropertyForName()
        {
            // First throws if the source type has no public instance property with exactly this
            // name; the lookup runs again on every Undo and Redo.
            return Source.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).First(prop => prop.Name == PropertyName);
        }
    }
}
