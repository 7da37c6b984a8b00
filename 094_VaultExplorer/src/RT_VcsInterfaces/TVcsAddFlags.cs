/*
 * Holds a set of TVcsAddFlag values in a single byte that marshals inline, with SetConverter doing
 * the set work. Value equality and the hash come from the bytes. A null array marks an unallocated
 * value that equals nothing, and struct copies share the same array.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace RT_VcsInterfaces
{
    using Basic;
	
    [StructLayout(LayoutKind.Sequential)]
    public struct TVcsAddFlags
    {
        /// <summary>
        /// SizeConst only governs marshaling; an array of another length is kept as is and then
        /// compares unequal in RawDataEquals.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;
		
        public TVcsAddFlags(params TVcsAddFlag[] values)
        {
            RawData = SetConverter<TVcsAddFlag>.SetToByteArray(values);
        }

        public static implicit operator TVcsAddFlags(SetWrapper<TVcsAddFlag> source)
        {
            return new TVcsAddFlags { RawData = source.RawData };
        }
		
        public static bool operator ==(TVcsAddFlags left, TVcsAddFlags right)
        {
            return left.Equals(right);
        }
		
        public static bool operator !=(TVcsAddFlags left, TVcsAddFlags right)
        {
            return !left.Equals(right);
        }
		
        /// <summary>
        /// Passing RawData by ref lets SetConverter replace the array, for example when it starts
        /// out null.
        /// </summary>
        public void Set(TVcsAddFlag value)
        {
            SetConverter<TVcsAddFlag>.SetValue(value, ref RawData);
        }
		
        public TVcsAddFlag[] GetValues()
        {
            return SetConverter<TVcsAddFlag>.ByteArrayToSet(RawData);
        }
		
        public bool ContainsValue(TVcsAddFlag value)
        {
            return SetConverter<TVcsAddFlag>.ContainsValue((byte)value, RawData);
        }
		
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is TVcsAddFlags && Equals((TVcsAddFlags)obj);
        }
		
        public bool Equals(TVcsAddFlags value)
        {
            // Unallocated on either side gives false, so default(TVcsAddFlags) ==
            // default(TVcsAddFlags) is false.
            if (!Allocated || !value.Allocated) return false;
            return RawDataEquals(value.RawData);
        }
		
        public override int GetHashCode()
        {
            if (!Allocated) return 0;
            unchecked
            {
                // For the one-byte array {3}: 495*397=196515, and 196515 XOR 3=196512, which is
                // the hash.
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
            }
        }
		
        public bool Allocated
        {
            get { return RawData != null; }
        }

        bool RawDataEquals(byte[] value)
        {
            if (RawData.Length != value.Length) return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }
}
