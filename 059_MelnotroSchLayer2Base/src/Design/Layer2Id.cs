/*
 * Wraps a string identifier as a value type that compares and hashes ordinally. A
 * default-constructed instance has a null id, and every member treats that as the EmptyStr
 * placeholder, so default(Layer2Id) equals Empty and hashes like it. Create makes a new id from a
 * fresh GUID string.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Melnotro.Sch.Layer2Base.Design
{
    [DebuggerDisplay("{id,nq}")]
    public struct Layer2Id : IComparable, IComparable<Layer2Id>
    {
        private const string EmptyStr = "--------";

        private readonly string id;

        public static Layer2Id Empty { get; } = new Layer2Id(EmptyStr);

        public Layer2Id(string value)
        {
            // Null and empty strings are rejected, so only default(Layer2Id) ever holds a null id.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(""); 
            }

            id = value;
        }

        public static Layer2Id Create()
        {
            return new Layer2Id(Guid.NewGuid().ToString());
        }

        public static bool operator ==(Layer2Id a, Layer2Id b)
        {
            // Substituting EmptyStr for null makes default(Layer2Id) == Layer2Id.Empty true.
            return (a.id ?? EmptyStr) == (b.id ?? EmptyStr);
        }

        public static bool operator !=(Layer2Id a, Layer2Id b)
        {
            return !(a == b);
        }

        /// <summary>
        /// A non-Layer2Id argument throws, whereas Equals(object) with another type returns false
        /// instead of throwing.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Layer2Id jobj)
            {
                return CompareTo(jobj);
            }

            throw new ArgumentException("obj must be Layer2Id");
        }

        public int CompareTo(Layer2Id other)
        {
            // With CompareOptions.Ordinal the culture argument has no effect, so ordering is a
            // plain character-code comparison.
            return string.Compare((id ?? EmptyStr), (other.id ?? EmptyStr), CultureInfo.InvariantCulture, CompareOptions.Ordinal);
        }

        public override bool Equals(object obj)
        {
            // Equality uses the same ordinal comparison on the same substituted string that == and
            // GetHashCode use, so all three agree.
            return obj is Layer2Id other && CompareTo(other) == 0;
        }

        public override string ToString()
        {
            return id ?? EmptyStr;
        }

        public override int GetHashCode()
        {
            return (id ?? EmptyStr).GetHashCode();
        }
    }
}
