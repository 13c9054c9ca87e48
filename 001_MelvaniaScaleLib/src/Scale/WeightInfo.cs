/*
 * Holds one scale reading: mass, stability, net or gross state, unit and a revision counter.
 * Plugins fill one per reading and hand out copies made by Clone, so a caller never shares the
 * plugin's instance. ScaleControl compares the previous and new reading with Equals to decide
 * whether WeightChanged fires. All five fields are value types, so a clone is fully independent of
 * its source.
 */
using System;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Общая информация о весе
    /// </summary>
    public class WeightInfo : ICloneable
    {
        /// <summary>
        /// Вес. Если нет возможности определить вес, например, состояние весов - "Нетто" или "Брутто", следует возвращать "-1"
        /// </summary>
        public decimal Weight { get; set; }        

        /// <summary>
        /// Показания весов стабильны
        /// </summary>
        public StableState StableState { get; set; }

        /// <summary>
        /// Состояние весов - нетто/брутто
        /// </summary>
        public WeightType WeightType { get; set; }

        /// <summary>
        /// Единица измерения массы
        /// </summary>
        public WeightUnit WeightUnit { get; set; }

        /// <summary>
        /// Ревизия
        /// </summary>
        public UInt64 Revision { get; set; }

        /// <summary>
        /// Every constructor leaves Revision at 0 and each enum it is not given at Unknown.
        /// </summary>
        public WeightInfo()
        {
            Weight = 0.0m;
            StableState = StableState.Unknown;
            WeightType = WeightType.Unknown;
            WeightUnit = WeightUnit.Unknown;
        }

        public WeightInfo(decimal weight)
        {
            Weight = weight;
            StableState = StableState.Unknown;
            WeightType = WeightType.Unknown;
            WeightUnit = WeightUnit.Unknown;
        }

        public WeightInfo(decimal weight, StableState isStable)
        {
            Weight = weight;
            StableState = isStable;
            WeightType = WeightType.Unknown;
            WeightUnit = WeightUnit.Unknown;
        }

        public object Clone()
        {
            return new WeightInfo() { Weight = this.Weight, StableState = this.StableState, WeightType = this.WeightType, WeightUnit = this.WeightUnit, Revision = this.Revision };
        }

        /// <summary>
        /// Two readings are equal only if all five fields match, Revision included, so the same
        /// mass with a new revision still counts as a change in ScaleControl. An argument of
        /// another type fails the cast with InvalidCastException.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (this == obj)
                return true;

            WeightInfo o = (WeightInfo)obj;
            return this.Weight == o.Weight && this.StableState == o.StableState && this.WeightType == o.WeightType && this.WeightUnit == o.WeightUnit && this.Revision == o.Revision;
        }

        /// <summary>
        /// Revision is left out of the text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("WeightInfo[{0}; {1}; {2}; {3}]", Weight, WeightUnit, StableState, WeightType);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
