/*
 * Stores a set of TVCSStatus values as a two-byte array that marshals inline. Building, adding,
 * listing and membership tests are handed to SetConverter. Equality and hashing compare the bytes,
 * and a value with a null array counts as unallocated. Because RawData is an array, copies of the
 * struct share one array reference.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace RT_VcsInterfaces
{
    using Basic;
	
    [StructLayout(LayoutKind.Sequential)]
    public struct TVCSStatusSet
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] RawData;
		
        public TVCSStatusSet(params TVCSStatus[] values)
        {
            RawData = SetConverter<TVCSStatus>.SetToByteArray(values);
        }

        public static implicit operator TVCSStatusSet(SetWrapper<TVCSStatus> source)
        {
            return new TVCSStatusSet { RawData = source.RawData };
        }
		
        public static bool operator ==(TVCSStatusSet left, TVCSStatusSet right)
        {
            return left.Equals(right);
        }
		
        public static bool operator !=(TVCSStatusSet left, TVCSStatusSet right)
        {
            return !left.Equals(right);
        }
		
        /// <summary>
        /// RawData is passed by ref so SetConverter may assign a new array to it.
        /// </summary>
        public void Set(TVCSStatus value)
        {
            SetConverter<TVCSStatus>.SetValue(value, ref RawData);
        }
		
        public TVCSStatus[] GetValues()
        {
            return SetConverter<TVCSStatus>.ByteArrayToSet(RawData);
        }
		
        public bool ContainsValue(TVCSStatus value)
        {
            return SetConverter<TVCSStatus>.ContainsValue((byte)value, RawData);
        }
		
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is TVCSStatusSet && Equals((TVCSStatusSet)obj);
        }
		
        public bool Equals(TVCSStatusSet value)
        {
            // If either side has no array the result is false, so two default values are unequal,
            // and x == x is false for a default x.
            if (!Allocated || !value.Allocated) return false;
            return RawDataEquals(value.RawData);
        }
		
        public override int GetHashCode()
        {
            if (!Allocated) return 0;
            unchecked
            {
                // Seed 495, then for each byte: current*397 XOR byte, wrapping on overflow. For
                // bytes {1, 0}: 495*397=196515, XOR 1=196514, then *397=78016058, XOR 0=78016058.
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
            }
        }
		
        public bool Allocated
        {
            get { return RawData != null; }
        }

        bool RawDataEquals(byte[] value)
        {
            // The length check comes first because the Where below indexes value by RawData's
            // indices and would run past a shorter array.
            if (RawData.Length != value.Length) return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }
}
