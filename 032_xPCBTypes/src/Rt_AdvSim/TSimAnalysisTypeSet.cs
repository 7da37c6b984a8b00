/*
 * Holds a set of TSimAnalysisType values as a byte array, using the same rules as the other set
 * structs. It fills and queries RawData through SetConverter, compares byte by byte, treats a null
 * array as unequal to everything, and hashes a null array to 0.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Basic;

namespace Rt_AdvSim
{
    [StructLayout(LayoutKind.Sequential)]
    public struct TSimAnalysisTypeSet
    {
        /// <summary>
        /// SizeConst 2 makes the marshalled set two inline bytes, one more than the single-byte
        /// sets.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] RawData;

        public TSimAnalysisTypeSet(params TSimAnalysisType[] values)
        {
            RawData = SetConverter<TSimAnalysisType>.SetToByteArray(values);
        }

        public static implicit operator TSimAnalysisTypeSet(SetWrapper<TSimAnalysisType> source)
        {
            return new TSimAnalysisTypeSet { RawData = source.RawData } ;
        }

        public static bool operator ==(TSimAnalysisTypeSet left, TSimAnalysisTypeSet right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TSimAnalysisTypeSet left, TSimAnalysisTypeSet right)
        {
            return !left.Equals(right);
        }

        public void Set(TSimAnalysisType value)
        {
            SetConverter<TSimAnalysisType>.SetValue(value, ref RawData);
        }

        public TSimAnalysisType[] GetValues()
        {
            return SetConverter<TSimAnalysisType>.ByteArrayToSet(RawData);
        }

        public bool ContainsValue(TSimAnalysisType value)
        {
            return SetConverter<TSimAnalysisType>.ContainsValue((byte)value, RawData);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return obj is TSimAnalysisTypeSet && Equals((TSimAnalysisTypeSet) obj);
        }

        public bool Equals(TSimAnalysisTypeSet value)
        {
            // A null RawData on either side returns false before any byte comparison.
            if (!Allocated || !value.Allocated)
                return false;
            return RawDataEquals(value.RawData);
        }

        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            // For RawData {1, 0}: 495 * 397 = 196515, then ^ 1 gives 196514. Next, 196514 * 397 =
            // 78016058, and ^ 0 leaves 78016058.
            return RawData.Aggregate(495, (current, item) => (current*397) ^ item);
        }

        public bool Allocated { get { return RawData != null; } }

        private bool RawDataEquals(byte[] value)
        {
            // Checking the lengths first keeps value[index] in bounds for the element-wise test.
            if (RawData.Length != value.Length)
                return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }
}
