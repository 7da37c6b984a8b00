/*
 * Defines display labels for importer enum values and three byte-backed set structs, over layer
 * types, log text types and ASCII file types. Each set keeps its members in RawData, a byte array
 * that is filled and queried through the generic SetConverter and declared to marshal inline, so
 * it can cross to native code with a fixed layout. All three structs follow one pattern. You
 * construct one from values or convert it from a SetWrapper, add members with Set, and read them
 * with GetValues or ContainsValue. Two sets compare equal only when both have an array and their
 * bytes match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Basic;

namespace RT_Importer_PCAD
{
    #region Consts

    public class Consts
    {
        public const string cServerName_PCADImporter = "LoadPCADPCB";

        /// <summary>
        /// Read-only maps from an enum value to its label. The ReadOnlyDictionary wrapper rejects
        /// additions. Indexing with a key that is not listed throws KeyNotFoundException, so use
        /// TryGetValue when a value may be absent.
        /// </summary>
        public static readonly IReadOnlyDictionary<TPCADName, string> cPCADNameStrings = new ReadOnlyDictionary<TPCADName, string>(new Dictionary<TPCADName, string>
                                                                                                           {
                                                                                                               { TPCADName.eNone, "None" },
                                                                                                               { TPCADName.eComponentName, "{Component Name}" },
                                                                                                               { TPCADName.ePatternName, "{Pattern Name}" },
                                                                                                               { TPCADName.ePatternGraphics, "{Pattern Graphics}" }
                                                                                                           });

        public static readonly IReadOnlyDictionary<TOutputLibType, string> cOutputLibTypeStrings = new ReadOnlyDictionary<TOutputLibType, string>(new Dictionary<TOutputLibType, string>
                                                                                                                 {
                                                                                                                     { TOutputLibType.None, "Integrated Library" },
                                                                                                                     { TOutputLibType.DBLib_ACCESS, "DBLib (Access Backend)" },
                                                                                                                     { TOutputLibType.DBLib_CSV, "DBLib (CSV Backend)" }
                                                                                                                 });

        /// <summary>
        /// eUnknownLayer has its own entry, so looking up any of the four listed layer types
        /// succeeds.
        /// </summary>
        public static readonly IReadOnlyDictionary<TPCADLayerType, string> cPCADLayerTypeStrings = new ReadOnlyDictionary<TPCADLayerType, string>(new Dictionary<TPCADLayerType, string>
                                                                                                                  {
                                                                                                                      { TPCADLayerType.eSignalLayer, "Signal" },
                                                                                                                      { TPCADLayerType.ePlaneLayer, "Plane" },
                                                                                                                      { TPCADLayerType.eNonSignalLayer, "Non-Signal" },
                                                                                                                      { TPCADLayerType.eUnknownLayer, "" }
                                                                                                                  });
    }

    #endregion

    #region TPCADLayerTypeSet

    /// <summary>
    /// Sequential layout plus a ByValArray of SizeConst 1 gives the marshalled struct a single
    /// inline byte for the whole set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TPCADLayerTypeSet
    {
        /// <summary>
        /// Null in default(TPCADLayerTypeSet). Allocated reports whether an array is present, and
        /// equality and hashing branch on it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;

        /// <summary>
        /// When called with no values, params passes an empty array rather than null.
        /// </summary>
        public TPCADLayerTypeSet(params TPCADLayerType[] values)
        {
            RawData = SetConverter<TPCADLayerType>.SetToByteArray(values);
        }

        /// <summary>
        /// Lets a SetWrapper be assigned directly to this set type. Only RawData is taken from the
        /// wrapper.
        /// </summary>
        public static implicit operator TPCADLayerTypeSet(SetWrapper<TPCADLayerType> source)
        {
            return new TPCADLayerTypeSet { RawData = source.RawData };
        }

        /// <summary>
        /// Both operators route through Equals. Two sets without RawData therefore give false for
        /// == and true for !=, even when a default value is compared with itself.
        /// </summary>
        public static bool operator ==(TPCADLayerTypeSet left, TPCADLayerTypeSet right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TPCADLayerTypeSet left, TPCADLayerTypeSet right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// RawData is passed by ref, so SetConverter may replace the array as well as change its
        /// bytes.
        /// </summary>
        public void Set(TPCADLayerType value)
        {
            SetConverter<TPCADLayerType>.SetValue(value, ref RawData);
        }

        public TPCADLayerType[] GetValues()
        {
            return SetConverter<TPCADLayerType>.ByteArrayToSet(RawData);
        }

        /// <summary>
        /// The lookup receives the value cast to byte, while Set and GetValues work with the enum
        /// type itself.
        /// </summary>
        public bool ContainsValue(TPCADLayerType value)
        {
            return SetConverter<TPCADLayerType>.ContainsValue((byte)value, RawData);
        }

        /// <summary>
        /// Null or an object of any other type gives false. A boxed TPCADLayerTypeSet is unboxed
        /// and compared by content.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return obj is TPCADLayerTypeSet && Equals((TPCADLayerTypeSet)obj);
        }

        /// <summary>
        /// A missing array on either side gives false, so a set without RawData equals nothing, not
        /// even itself. Otherwise the bytes decide.
        /// </summary>
        public bool Equals(TPCADLayerTypeSet value)
        {
            if (!Allocated || !value.Allocated)
                return false;
            return RawDataEquals(value.RawData);
        }

        /// <summary>
        /// The hash starts at 495 and folds in each byte as (hash * 397) ^ byte. For RawData {5}:
        /// 495 * 397 = 196515, and 196515 ^ 5 = 196518. A set without RawData hashes to 0, and
        /// equal byte arrays always give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }

        public bool Allocated { get { return RawData != null; } }

        /// <summary>
        /// Reached only after both arrays are known to be non-null. The length check comes first so
        /// that value[index] stays in bounds. After that, every byte must match at the same index.
        /// </summary>
        private bool RawDataEquals(byte[] value)
        {
            if (RawData.Length != value.Length)
                return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }

    #endregion

    #region TLogTextTypeSet

    /// <summary>
    /// Same layout, construction, equality and hashing rules as TPCADLayerTypeSet, over
    /// TLogTextType members, and it also marshals as one inline byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TLogTextTypeSet
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;

        public TLogTextTypeSet(params TLogTextType[] values)
        {
            RawData = SetConverter<TLogTextType>.SetToByteArray(values);
        }

        public static implicit operator TLogTextTypeSet(SetWrapper<TLogTextType> source)
        {
            return new TLogTextTypeSet { RawData = source.RawData } ;
        }

        public static bool operator ==(TLogTextTypeSet left, TLogTextTypeSet right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TLogTextTypeSet left, TLogTextTypeSet right)
        {
            return !left.Equals(right);
        }

        public void Set(TLogTextType value)
        {
            SetConverter<TLogTextType>.SetValue(value, ref RawData);
        }

        public TLogTextType[] GetValues()
        {
            return SetConverter<TLogTextType>.ByteArrayToSet(RawData);
        }

        public bool ContainsValue(TLogTextType value)
        {
            return SetConverter<TLogTextType>.ContainsValue((byte)value, RawData);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return obj is TLogTextTypeSet && Equals((TLogTextTypeSet)obj);
        }

        public bool Equals(TLogTextTypeSet value)
        {
            // As in the layer-type set, a missing array on either side makes the result false
            // before any byte is read.
            if (!Allocated || !value.Allocated)
                return false;
            return RawDataEquals(value.RawData);
        }

        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }

        public bool Allocated { get { return RawData != null; } }

        private bool RawDataEquals(byte[] value)
        {
            if (RawData.Length != value.Length)
                return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }

    #endregion

    #region TAsciiFileTypeSet

    /// <summary>
    /// The third set with the same pattern, here over TAsciiFileType. RawData again marshals as one
    /// inline byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TAsciiFileTypeSet
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;

        public TAsciiFileTypeSet(params TAsciiFileType[] values)
        {
            RawData = SetConverter<TAsciiFileType>.SetToByteArray(values);
        }

        public static implicit operator TAsciiFileTypeSet(SetWrapper<TAsciiFileType> source)
        {
            return new TAsciiFileTypeSet { RawData = source.RawData };
        }

        public static bool operator ==(TAsciiFileTypeSet left, TAsciiFileTypeSet right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TAsciiFileTypeSet left, TAsciiFileTypeSet right)
        {
            return !left.Equals(right);
        }

        public void Set(TAsciiFileType value)
        {
            SetConverter<TAsciiFileType>.SetValue(value, ref RawData);
        }

        public TAsciiFileType[] GetValues()
        {
            return SetConverter<TAsciiFileType>.ByteArrayToSet(RawData);
        }

        public bool ContainsValue(TAsciiFileType value)
        {
            return SetConverter<TAsciiFileType>.ContainsValue((byte)value, RawData);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return obj is TAsciiFileTypeSet && Equals((TAsciiFileTypeSet)obj);
        }

        public bool Equals(TAsciiFileTypeSet value)
        {
            if (!Allocated || !value.Allocated)
                return false;
            return RawDataEquals(value.RawData);
        }

        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }

        public bool Allocated { get { return RawData != null; } }

        private bool RawDataEquals(byte[] value)
        {
            // Unequal lengths return false at once, which keeps the indexed comparison below
            // inside both arrays.
            if (RawData.Length != value.Length)
                return false;
            return !RawData.Where((item, index) => item != value[index]).Any();
        }
    }

    #endregion
}
