using System;

namespace Elrora
{
    /// <summary>
    /// Specifies the unit the object will be converted to
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class TargetUnitAttribute : Attribute
    {
        private Units _targetUnit = Units.Centimeters;

        public TargetUnitAttribute()
        {
        }

        public TargetUnitAttribute(Units targetUnit)
        {
            this._targetUnit = targetUnit;
        }

        /// <summary>
        /// The unit the object specified will be converted to
        /// </summary>
        public Units TargetUnit
        {
            get { return this._targetUnit; }
        }
    }
}
