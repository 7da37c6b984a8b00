/*
 * Represents a set of TBrowserOptionsValues as a one-byte array marshaled inline, passing set
 * construction, insertion, listing and lookup to SetConverter. Two values are equal only when both
 * have arrays with identical bytes, and hashing follows the same bytes. A default value has a null
 * array and is treated as unallocated. Copies of the struct refer to the same array.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace RT_WebAppHost
{
    using Basic;
	
    [StructLayout(LayoutKind.Sequential)]
    public struct TBrowserOptions
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;
		
        public TBrowserOptions(params TBrowserOptionsValues[] values)
        {
            RawData = SetConverter<TBrowserOptionsValues>.SetToByteArray(values);
        }

        public static implicit operator TBrowserOptions(SetWrapper<TBrowserOptionsValues> source)
        {
            return new TBrowserOptions { RawData = source.RawData };
        }

        public static bool operator ==(TBrowserOptions left, TBrowserOptions right)
        {
            return left.Equals(right);
        }
		
        public static bool operator !=(TBrowserOptions left, TBrowserOptions right)
        {
            return !left.Equals(right);
        }
		
        /// <summary>
        /// By-ref passing allows SetConverter to put a new array into RawData.
        /// </summary>
        public void Set(TBrowserOptionsValues value)
        {
            SetConverter<TBrowserOptionsValues>.SetValue(value, ref RawData);
        }
		
        public TBrowserOptionsValues[] GetValues()
        {
            return SetConverter<TBrowserOptionsValues>.ByteArrayToSet(RawData);
        }
		
        public bool ContainsValue(TBrowserOptionsValues value)
        {
            // The enum value is cast to byte before it is passed to SetConverter.
            return SetConverter<TBrowserOptionsValues>.ContainsValue((byte)value, RawData);
        }
		
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is TBrowserOptions && Equals((TBrowserOptions)obj);
        }
		
        public bool Equals(TBrowserOptions value)
        {
            // Returns false when either array is null, so a default value never equals anything,
            // itself included.
            if (!Allocated || !value.Allocated) return false;
            return RawDataEquals(value.RawData);
        }
		
        public override int GetHashCode()
        {
            if (!Allocated) return 0;
            unchecked
            {
                // For the array {0}: 495*397=196515, XOR 0 leaves 196515, the result.
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
            }
        }
		
        public bool Allocated
        {
            get { return RawData != null; }
        }

        bool RawDataEquals(byte[] value)
        {
            // Lengths are compared before indexing, since the Where reads value[index] for every
            // index of RawData.
            if (RawData.Length != value.Length) return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }
}
