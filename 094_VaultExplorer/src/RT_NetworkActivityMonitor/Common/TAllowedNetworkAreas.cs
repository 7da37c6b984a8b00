using System;
using System.Linq;
using System.Runtime.InteropServices;
using Basic;

namespace RT_NetworkActivityMonitor.Common
{
    /// <summary>
    /// The structure to support the valid flags combinations.
    /// The set could be used in an client and server side with various SDK including C++ and C#. This is the reason to have specific 
    /// implementation. This class just provides a couple of convenient static members which are not accessible from C++ in common way.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TAllowedNetworkAreas
    {
        #region Fields

        /// <summary>
        /// The value which stores inner flag state on and off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] RawData;

        #endregion
        #region Constructor

        /// <summary>
        /// Builds the flag bytes from the given areas; with no arguments the set is empty but still
        /// allocated, if the converter returns an array.
        /// </summary>
        public TAllowedNetworkAreas(params TAllowedNetworkArea[] values)
        {
            RawData = SetConverter<TAllowedNetworkArea>.SetToByteArray(values);
        }

        #endregion
        #region Operators

        /// <summary>
        /// Takes over the wrapper's byte array as it is, so the two may refer to the same array.
        /// </summary>
        public static implicit operator TAllowedNetworkAreas(SetWrapper<TAllowedNetworkArea> source)
        {
            return new TAllowedNetworkAreas { RawData = source.RawData };
        }

        /// <summary>
        /// Uses Equals, so two sets that were never allocated are not equal under this operator.
        /// </summary>
        public static bool operator ==(TAllowedNetworkAreas left, TAllowedNetworkAreas right)
        {
            return (left.Equals(right));
        }

        public static bool operator !=(TAllowedNetworkAreas left, TAllowedNetworkAreas right)
        {
            return (!left.Equals(right));
        }

        #endregion
        #region Methods

        /// <summary>
        /// Passes RawData by ref, so the converter may replace the array, for example when it is
        /// still null.
        /// </summary>
        public void Set(TAllowedNetworkArea value)
        {
            SetConverter<TAllowedNetworkArea>.SetValue(value, ref RawData);
        }

        public TAllowedNetworkArea[] GetValues()
        {
            return SetConverter<TAllowedNetworkArea>.ByteArrayToSet(RawData);
        }

        public bool ContainsValue(TAllowedNetworkArea value)
        {
            // The area is cast to a byte, so the converter looks it up by that number.
            return SetConverter<TAllowedNetworkArea>.ContainsValue((byte)value, RawData);
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Null or any other type gives false; a boxed TAllowedNetworkAreas is unboxed and compared
        /// byte by byte.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is TAllowedNetworkAreas && Equals((TAllowedNetworkAreas)obj);
        }

        /// <summary>
        /// A default struct has a null RawData, and is then equal to nothing, not even another
        /// default struct.
        /// </summary>
        public bool Equals(TAllowedNetworkAreas value)
        {
            if (!Allocated || !value.Allocated)
            {
                return false;
            }

            return RawDataEquals(value.RawData);
        }

        /// <summary>
        /// Unallocated sets hash to 0. For bytes {1, 2}: (495*397)^1 = 196514, then (196514*397)^2
        /// = 78016056; larger arrays can overflow, and in the default unchecked context that only
        /// wraps the value.
        /// </summary>
        public override int GetHashCode()
        {
            if (!Allocated)
            {
                return 0;
            }

            // The mix depends on byte order, in line with the index by index compare in
            // RawDataEquals.
            return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }

        #endregion
        #region Properties

        /// <summary>
        /// False for default(TAllowedNetworkAreas), whose array is null.
        /// </summary>
        public bool Allocated { get { return (RawData != null); } }

        #endregion
        #region Private

        /// <summary>
        /// Caller must make sure both arrays are not null; Equals checks Allocated first.
        /// </summary>
        private bool RawDataEquals(byte[] value)
        {
            if (RawData.Length != value.Length)
            {
                return false;
            }
            // Compares by position; Any stops at the first byte that differs.
            var notEqual = RawData.Where((item, index) => item != value[index]).Any();

            return !notEqual;
        }

        #endregion
    }
}
