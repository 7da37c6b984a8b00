/*
 * Keeps a set of TStringToArrayOption values as a one-byte array with inline marshaling, and
 * relies on SetConverter to build the set, add to it, list it and test membership. Equality
 * requires both sides to have arrays with matching bytes, and the hash is folded from those bytes.
 * A null array marks an unallocated value. Since the array is a reference, struct copies see the
 * same bytes.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace Rt_Util
{
    using Basic;
	
    [StructLayout(LayoutKind.Sequential)]
    public struct TStringToArrayOptions
    {
        /// <summary>
        /// Marshaling fixes the size at one byte, but in managed code RawData may hold any length,
        /// and a length mismatch makes RawDataEquals return false.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;
		
        public TStringToArrayOptions(params TStringToArrayOption[] values)
        {
            RawData = SetConverter<TStringToArrayOption>.SetToByteArray(values);
        }

        public static implicit operator TStringToArrayOptions(SetWrapper<TStringToArrayOption> source)
        {
            return new TStringToArrayOptions { RawData = source.RawData };
        }
		
        public static bool operator ==(TStringToArrayOptions left, TStringToArrayOptions right)
        {
            return left.Equals(right);
        }
		
        public static bool operator !=(TStringToArrayOptions left, TStringToArrayOptions right)
        {
            return !left.Equals(right);
        }
		
        /// <summary>
        /// The ref parameter lets SetConverter store a new array in RawData.
        /// </summary>
        public void Set(TStringToArrayOption  value)
        {
            SetConverter<TStringToArrayOption>.SetValue(value, ref RawData);
        }
		
        public TStringToArrayOption[] GetValues()
        {
            return SetConverter<TStringToArrayOption>.ByteArrayToSet(RawData);
        }
		
        public bool ContainsValue(TStringToArrayOption value)
        {
            return SetConverter<TStringToArrayOption>.ContainsValue((byte)value, RawData);
        }
		
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is TStringToArrayOptions && Equals((TStringToArrayOptions)obj);
        }
		
        public bool Equals(TStringToArrayOptions value)
        {
            // A null array on either side yields false, so two default values compare unequal.
            if (!Allocated || !value.Allocated) return false;
            return RawDataEquals(value.RawData);
        }
		
        public override int GetHashCode()
        {
            if (!Allocated) return 0;
            unchecked
            {
                // For the array {2}: 495*397=196515, then 196515 XOR 2=196513, the hash.
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
            }
        }
		
        public bool Allocated
        {
            get { return RawData != null; }
        }

        bool RawDataEquals(byte[] value)
        {
            // Checking the length first keeps value[index] inside value's bounds in the Where
            // below.
            if (RawData.Length != value.Length) return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }
}
