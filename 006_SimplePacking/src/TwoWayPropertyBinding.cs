/*
 * Keeps one public property on a source object and one on a target object in step, in both
 * directions. A static Bind overload finds both properties by name through reflection, checks
 * them, and stores an optional TypeConverter or converter delegate. It then subscribes to
 * PropertyChanged on whichever object implements INotifyPropertyChanged. A change to a bound
 * property then copies its value to the other side, converted if a converter is set, while a flag
 * stops the echo that the write itself raises. RefreshSource and RefreshTarget can also be called
 * directly and return the binding for chaining; Bind copies nothing, so the first sync needs one
 * of them.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System;

namespace SimplePacking
{
    class TwoWayPropertyBinding
    {
        private object m_sourceObj;
        private object m_targetObj;
        private PropertyInfo m_sourceProp;
        private PropertyInfo m_targetProp;
        private TypeConverter m_typeConverter;
        /// <summary>
        /// Called with the value and Direction.In when copying from source to target, and with
        /// Direction.Out when copying from target to source; used only when no TypeConverter is
        /// set.
        /// </summary>
        private Func<object, Direction, object> m_converterFunc;
        /// <summary>
        /// Set during a Refresh so that the PropertyChanged event raised by its own write does not
        /// start a copy back the other way.
        /// </summary>
        private bool m_ignoreEvents;

        /// <summary>
        /// An object without INotifyPropertyChanged is not watched, so changes on it travel only
        /// through explicit Refresh calls.
        /// </summary>
        private void Subscribe()
        {
            if (m_sourceObj is INotifyPropertyChanged npcSource)
                npcSource.PropertyChanged += SourceNotifyOnPropertyChanged;
            if (m_targetObj is INotifyPropertyChanged npcTarget)
                npcTarget.PropertyChanged += TargetNotifyOnPropertyChanged;
        }

        private void TargetNotifyOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Events for other properties of the target are filtered out by name.
            if (propertyChangedEventArgs.PropertyName != m_targetProp.Name) return;

            if (m_ignoreEvents || Block) return;

            RefreshSource();
        }

        /// <summary>
        /// Pauses automatic copying in both directions; explicit Refresh calls still run.
        /// </summary>
        public bool Block { get; set; }

        public TwoWayPropertyBinding RefreshSource()
        {
            m_ignoreEvents = true;
            try
            {
                // The target value goes through ConvertTo with the source property type, the
                // reverse of the ConvertFrom call in RefreshTarget.
                object value = m_targetProp.GetValue(m_targetObj);
                if (m_typeConverter != null)
                {
                    value = m_typeConverter.ConvertTo(value, m_sourceProp.PropertyType);
                }
                else if (m_converterFunc != null)
                {
                    value = m_converterFunc(value, Direction.Out);
                }
                m_sourceProp.SetValue(m_sourceObj, value);
            }
            finally
            {
                // Cleared in finally, so an exception from a getter, converter or setter does not
                // leave both directions muted.
                m_ignoreEvents = false;
            }
            return this;
        }

        private void SourceNotifyOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the bound source property triggers a copy; other property names are ignored.
            if (propertyChangedEventArgs.PropertyName != m_sourceProp.Name) return;

            if (m_ignoreEvents || Block) return;

            RefreshTarget();
        }

        public TwoWayPropertyBinding RefreshTarget()
        {
            m_ignoreEvents = true;
            try
            {
                object value = m_sourceProp.GetValue(m_sourceObj);
                if (m_typeConverter != null)
                {
                    value = m_typeConverter.ConvertFrom(value);
                }
                else if (m_converterFunc != null)
                {
                    value = m_converterFunc(value, Direction.In);
                }
                m_targetProp.SetValue(m_targetObj, value);
            }
            finally
            {
                m_ignoreEvents = false;
            }

            return this;
        }

        /// <summary>
        /// Both properties must have exactly the same type, because the value is copied without
        /// conversion.
        /// </summary>
        public static TwoWayPropertyBinding Bind(object source, string sourceName, object target, string targetName)
        {
            // Uses the first public instance property whose name matches exactly; if none matches,
            // a MissingMemberException is thrown.
            var sourceProp =
                source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == sourceName);
            if (sourceProp == null)
                throw new MissingMemberException($"Can't find property {sourceName} in source object (type {source.GetType()})");

            var targetProp =
                target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == targetName);
            if (targetProp == null)
                throw new MissingMemberException($"Can't find property {targetName} in target object (type {target.GetType()})");

            if (sourceProp.PropertyType != targetProp.PropertyType)
                throw new ArgumentException($"source property ({sourceProp.PropertyType}) has different type with target property ({targetProp.PropertyType})");

            var binding = new TwoWayPropertyBinding()
            {
                m_sourceObj = source,
                m_targetObj = target,
                m_sourceProp = sourceProp,
                m_targetProp = targetProp,
            };

            binding.Subscribe();
            return binding;
        }


        /// <summary>
        /// The two property types may differ here, but the converter must handle the source type in
        /// both directions, as checked below.
        /// </summary>
        public static TwoWayPropertyBinding Bind(object source, string sourceName, object target, string targetName, TypeConverter typeConverter)
        {
            var sourceProp =
                source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == sourceName);
            if (sourceProp == null)
                throw new MissingMemberException($"Can't find property {sourceName} in source object (type {source.GetType()})");

            var targetProp =
                target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == targetName);
            if (targetProp == null)
                throw new MissingMemberException($"Can't find property {targetName} in target object (type {target.GetType()})");

            // RefreshTarget calls ConvertFrom with a source value and RefreshSource calls ConvertTo
            // with the source type, so both checks use the source property's type.
            if (!typeConverter.CanConvertFrom(sourceProp.PropertyType) || !typeConverter.CanConvertTo(sourceProp.PropertyType))
                throw new ArgumentException($"typeConverter can't convert source property ({sourceProp.PropertyType}) to type property ({targetProp.PropertyType})");

            var binding = new TwoWayPropertyBinding()
            {
                m_sourceObj = source,
                m_targetObj = target,
                m_sourceProp = sourceProp,
                m_targetProp = targetProp,
                m_typeConverter = typeConverter,
            };
            binding.Subscribe();
            return binding;
        }

        /// <summary>
        /// No type check is made, so the delegate must return a value that the receiving property's
        /// setter accepts, or SetValue throws at copy time.
        /// </summary>
        public static TwoWayPropertyBinding Bind(object source, string sourceName, object target, string targetName, Func<object, Direction, object> converterFunc)
        {
            var sourceProp =
                source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == sourceName);
            if (sourceProp == null)
                throw new MissingMemberException($"Can't find property {sourceName} in source object (type {source.GetType()})");

            var targetProp =
                target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == targetName);
            if (targetProp == null)
                throw new MissingMemberException($"Can't find property {targetName} in target object (type {target.GetType()})");

            var binding = new TwoWayPropertyBinding
            {
                m_sourceObj = source,
                m_targetObj = target,
                m_sourceProp = sourceProp,
                m_targetProp = targetProp,
                m_converterFunc = converterFunc,
            };

            binding.Subscribe();
            return binding;
        }

        /// <summary>
        /// In means source to target (RefreshTarget), and Out means target to source
        /// (RefreshSource).
        /// </summary>
        public enum Direction
        {
            In,
            Out
        }
    }
}
