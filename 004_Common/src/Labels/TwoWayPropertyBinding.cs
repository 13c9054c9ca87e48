using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace Common.Labels
{
    /// <summary>
    /// Binds(links) properties of two objects, so that updates of one object
    /// update the other object, and other way round.
    /// </summary>
    public class TwoWayPropertyBinding
    {
        /// <summary>
        /// Direction of conversion
        /// </summary>
        public enum Direction
        {
            /// <summary>
            /// Source to target: used by RefreshTarget.
            /// </summary>
            In,
            /// <summary>
            /// Target to source: used by RefreshSource.
            /// </summary>
            Out
        }
        //Source object. Changes in this object will update target object
        private object m_sourceObj;
        //Target object. Changes in this object will update source object
        private object m_targetObj;
        //"Linked" source property.
        private PropertyInfo m_sourceProp;
        //"Linked" target property.
        private PropertyInfo m_targetProp;
        //TypeConverter. If provided, TypeConverter is preferred over converterFunc.
        private TypeConverter m_typeConverter;
        //Converter function, that accepts object and converts it to another object and viceversa, depending on
        //the direction of conversion.
        private Func<object, Direction, object> m_converterFunc;
        //Prevent cyclic updates and/or exceptions.
        private bool m_ignoreEvents = false;
        
        /// <summary>
        /// Subscribe handlers for PropertyChanged event.
        /// </summary>
        private void Subscribe()
        {
            // An object that does not implement INotifyPropertyChanged never pushes changes on its
            // own. Its side only updates when RefreshSource or RefreshTarget is called explicitly.
            if (m_sourceObj is INotifyPropertyChanged)
                (m_sourceObj as INotifyPropertyChanged).PropertyChanged += SourceNotifyOnPropertyChanged;
            if (m_targetObj is INotifyPropertyChanged)
                (m_targetObj as INotifyPropertyChanged).PropertyChanged += TargetNotifyOnPropertyChanged;
        }

        /// <summary>
        /// Check, if linked target property has been changed and we can safely perform update on
        /// linked source property.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void TargetNotifyOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            //Check if changed property is the same as linked, event isn't blocked and current event isn't initiated
            //by the same binding.
            if (propertyChangedEventArgs.PropertyName != m_targetProp.Name || m_ignoreEvents || Block)
                return;
            //Push changes to linked source property.
            RefreshSource();
        }
        /// <summary>
        /// Temporarily blocks property changed events update of properties
        /// </summary>
        public bool Block { get; set; }

        /// <summary>
        /// Updates linked source property with data from target object.
        /// </summary>
        /// <returns></returns>
        public TwoWayPropertyBinding RefreshSource()
        {
            //Set state, that prevents property changed events in event handlers.
            m_ignoreEvents = true;
            // The flag is set before SetValue so the PropertyChanged event raised by the source is
            // ignored by this binding instead of bouncing back into RefreshTarget. The finally
            // resets it even when the getter, converter or setter throws. One flag covers both
            // directions.
            try
            {
                //Get value of linked target property.
                var targetVal = m_targetProp.GetValue(m_targetObj, null);
                //If TypeConverter is provided
                if (m_typeConverter != null)
                {
                    //Convert value of target property to the type of source property and set.
                    targetVal = m_typeConverter.ConvertTo(targetVal, m_sourceProp.PropertyType);
                }
                else if (m_converterFunc != null)
                {
                    //Otherwise convert using converter function. TargetToSource direction is Out.
                    targetVal = m_converterFunc(targetVal, Direction.Out);
                }

                 //Set value for linked source property.
                m_sourceProp.SetValue(m_sourceObj, targetVal, null);
            }
            finally
            {
                //Reset state, allowing property change events in event handlers.
                m_ignoreEvents = false;
            }
            // Returns the binding so a call can be chained, e.g. Bind(...).RefreshTarget() to copy
            // the initial value.
            return this;
        }

        /// <summary>
        /// Check, if linked source property has been changed and we can safely perform update on
        /// linked target property.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void SourceNotifyOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            //Check if changed property is the same as linked, event isn't blocked and current event isn't initiated
            //by the same binding.
            if (propertyChangedEventArgs.PropertyName != m_sourceProp.Name || m_ignoreEvents || Block)
                return;
            //Push changes to linked target property.
            RefreshTarget();
        }

        /// <summary>
        /// Updates linked target property with data from source object.
        /// </summary>
        /// <returns></returns>
        public TwoWayPropertyBinding RefreshTarget()
        {
            //Set state, that prevents property changed events in event handlers.
            m_ignoreEvents = true;
            // Same guard as RefreshSource: the target's own PropertyChanged for this write is
            // ignored. This direction uses ConvertFrom with no explicit type, while the other
            // direction uses ConvertTo with the source property type.
            try
            {
                //Get value of linked source property.
                var srcVal = m_sourceProp.GetValue(m_sourceObj, null);
                //If TypeConverter is provided
                if (m_typeConverter != null)
                {
                    //Convert value of source property to the type of target property and set.
                    srcVal = m_typeConverter.ConvertFrom(srcVal);
                }
                else if (m_converterFunc != null)
                {
                    //Otherwise convert using converter function. SourceToTarget direction is In.
                    srcVal = m_converterFunc(srcVal, Direction.In);
                }

                //Set value to linked target property.
                m_targetProp.SetValue(m_targetObj, srcVal, null);
            }
            finally
            {
                //Reset state, allowing property change events in event handlers.
                m_ignoreEvents = false;
            }
            return this;
        }

        /// <summary>
        /// Binds(links) properties of two objects, so that updates of one object
        /// update the other object, and other way round.
        /// Binding is performed based on the types of properties.
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="sourceName">Source property</param>
        /// <param name="target">Target object</param>
        /// <param name="targetName">Target property</param>
        /// <returns></returns>
        public static TwoWayPropertyBinding Bind(object source, string sourceName, object target, string targetName)
        {
            // Property names are matched exactly and case-sensitively among public instance
            // properties. If several share the name, the first returned is used. A null source
            // throws before any check.
            var srcProp = source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == sourceName);
            if (srcProp == null)
                throw new MissingMemberException(String.Format("Can't find property {0} in source object (type {1})", sourceName, source.GetType()));
            var trgProp = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == targetName);
            if (trgProp == null)
                throw new MissingMemberException(String.Format("Can't find property {0} in target object (type {1})", targetName, target.GetType()));
            // Exact type equality is required. A derived type, or a nullable versus non-nullable
            // pair, is rejected here even if assignable.
            if (srcProp.PropertyType != trgProp.PropertyType)
                throw new ArgumentException(string.Format("source property ({0}) has different type with target property ({1})", srcProp.PropertyType, trgProp.PropertyType));
            var binding = new TwoWayPropertyBinding() { m_sourceObj = source, m_targetObj = target, m_sourceProp = srcProp, m_targetProp = trgProp };
            // Handlers read m_sourceProp and m_targetProp, so subscription happens only after all
            // fields are set. No initial value is copied here.
            binding.Subscribe();
            return binding;
        }

        /// <summary>
        /// Binds(links) properties of two objects, so that updates of one object
        /// update the other object, and other way round. TypeConverter is used for
        /// both way type conversions.
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="sourceName">Source property</param>
        /// <param name="target">Target object</param>
        /// <param name="targetName">Target property</param>
        /// <param name="typeConverter">Type converter</param>
        /// <returns></returns>
        public static TwoWayPropertyBinding Bind(object source, string sourceName, object target, string targetName, TypeConverter typeConverter)
        {
            var srcProp = source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == sourceName);
            if (srcProp == null)
                throw new MissingMemberException(String.Format("Can't find property {0} in source object (type {1})", sourceName, source.GetType()));
            var trgProp = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == targetName);
            if (trgProp == null)
                throw new MissingMemberException(String.Format("Can't find property {0} in target object (type {1})", targetName, target.GetType()));
            // Only CanConvertFrom(source type) and CanConvertTo(source type) are checked, and
            // these are exactly the calls RefreshTarget and RefreshSource make. A null
            // typeConverter throws here.
            if (!typeConverter.CanConvertFrom(srcProp.PropertyType) || !typeConverter.CanConvertTo(srcProp.PropertyType))
                throw new ArgumentException(string.Format("typeConverter can't convert source property ({0}) to type property ({1})", srcProp.PropertyType, trgProp.PropertyType));
            var binding = new TwoWayPropertyBinding() { m_sourceObj = source, m_targetObj = target, m_sourceProp = srcProp, m_targetProp = trgProp, m_typeConverter = typeConverter };
            binding.Subscribe();
            return binding;
        }

        /// <summary>
        /// Binds(links) properties of two objects, so that updates of one object
        /// update the other object, and other way round. Specified functions are used for
        /// both way type conversions.
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="sourceName">Source property</param>
        /// <param name="target">Target object</param>
        /// <param name="targetName">Target property</param>
        /// <param name="converterFunc">Converter function</param>
        /// <returns></returns>
        public static TwoWayPropertyBinding Bind(object source, string sourceName, object target, string targetName, Func<object, Direction, object> converterFunc)
        {
            var srcProp = source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == sourceName);
            if (srcProp == null)
                throw new MissingMemberException(String.Format("Can't find property {0} in source object (type {1})", sourceName, source.GetType()));
            var trgProp = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == targetName);
            if (trgProp == null)
                throw new MissingMemberException(String.Format("Can't find property {0} in target object (type {1})", targetName, target.GetType()));
            // The property types are not compared in this overload. The converter function is
            // responsible for producing a value assignable in each direction. If it is null,
            // values are copied unconverted.
            var binding = new TwoWayPropertyBinding() { m_sourceObj = source, m_targetObj = target, m_sourceProp = srcProp, m_targetProp = trgProp, m_converterFunc = converterFunc };
            binding.Subscribe();
            return binding;
        }
    }
}
