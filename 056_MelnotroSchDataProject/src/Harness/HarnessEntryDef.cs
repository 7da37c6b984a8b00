/*
 * One step of an unwound harness path: an entry name and the harness type it belongs to, with both
 * fields compared ordinally for equality.
 */
using System;

namespace Melnotro.Sch.Data.Project.Harness
{
    public struct HarnessEntryDef : IEquatable<HarnessEntryDef>
    {
        public HarnessEntryDef( string value, string harnessType )
        {
            Value = value;
            HarnessType = harnessType;
        }

        public string Value { get; }
        public string HarnessType { get; }

        public override bool Equals( object obj ) => obj is HarnessEntryDef other && Equals( other );

        public bool Equals( HarnessEntryDef other ) => Value.Equals( other.Value ) && HarnessType.Equals( other.HarnessType );

        /// <summary>
        /// Only Value feeds the hash, which stays consistent with Equals because equal instances
        /// share Value.
        /// </summary>
        public override int GetHashCode() => unchecked(589 + Value.GetHashCode());
    }
}
