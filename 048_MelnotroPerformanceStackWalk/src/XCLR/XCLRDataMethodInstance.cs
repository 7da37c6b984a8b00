/*
 * Wraps a COM interface pointer for a method instance and calls two of its vtable slots through
 * unmanaged delegates. Each delegate is built on first use by InitDelegate from the matching
 * vtable slot and kept in a field for later calls. The vtable struct lists every slot in native
 * order, so the two slots used here are located by their position.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Melnotro.Performance.StackWalk.ComInterop;

// ReSharper disable InconsistentNaming

namespace Melnotro.Performance.StackWalk.XCLR
{
    internal sealed partial class XCLRDataMethodInstance : CallableComWrapper
    {
        /// <summary>
        /// Interface ID passed to the base wrapper together with pUnknown and the library's
        /// OwningLibrary.
        /// </summary>
        private static readonly Guid IID_IXCLRDataMethodInstance = new Guid("ECD73800-22CA-4B0D-AB55-E9BA7E6318A5");
        private GetILOffsetsByAddressDelegate getILOffsetsByAddress;
        private GetTokenAndScopeDelegate getTokenAndScope;

        public XCLRDataMethodInstance(XCLRDacLibrary library, IntPtr pUnknown)
            : base(library?.OwningLibrary, IID_IXCLRDataMethodInstance, pUnknown)
        {
        }

        public bool GetTokenAndScope(out UInt32 token, out IntPtr mod)
        {
            InitDelegate(ref getTokenAndScope, VTable.GetTokenAndScope);
            return (bool)getTokenAndScope(Self, out token, out mod);
        }

        public unsafe bool GetILOffsetByAddress(UInt64 address, out UInt32 ilOffset)
        {
            InitDelegate(ref getILOffsetsByAddress, VTable.GetILOffsetsByAddress);
            // Passes a buffer length of 1 and a null needed-count pointer, so at most the first IL
            // offset is returned in ilOffset.
            return (bool)getILOffsetsByAddress(Self, address, 1, null, out ilOffset);
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate HResult GetTokenAndScopeDelegate(
            [In] IntPtr self,
            out UInt32 token,
            out IntPtr mod);
        
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private unsafe delegate HResult GetILOffsetsByAddressDelegate(
            [In] IntPtr self,
            UInt64 address,
            UInt32 offsetsLen,
            UInt32* offsetsNeeded,
            out UInt32 ilOffsets);

        #region InternalStructures

        /// <summary>
        /// Field order must match the native vtable exactly. The private unused fields only keep
        /// GetTokenAndScope and GetILOffsetsByAddress at their slot positions, so removing or
        /// reordering any field would call the wrong function.
        /// </summary>
        private readonly struct IXCLRDataMethodInstanceVtable
        {
#pragma warning disable 169 // ReSharper disable UnassignedField.Local
            private readonly IntPtr GetTypeInstance;
            private readonly IntPtr GetDefinition;
            public readonly IntPtr GetTokenAndScope;
            private readonly IntPtr GetName;
            private readonly IntPtr GetFlags;
            private readonly IntPtr IsSameObject;
            private readonly IntPtr GetEnCVersion;
            private readonly IntPtr GetNumTypeArguments;
            private readonly IntPtr GetTypeArgumentByIndex;
            public readonly IntPtr GetILOffsetsByAddress;
            private readonly IntPtr GetAddressRangesByILOffset;
            private readonly IntPtr GetILAddressMap;
            private readonly IntPtr StartEnumExtents;
            private readonly IntPtr EnumExtent;
            private readonly IntPtr EndEnumExtents;
            private readonly IntPtr Request;
            private readonly IntPtr GetRepresentativeEntryAddress;
#pragma warning restore 169 // ReSharper restore UnassignedField.Local
        }

        #endregion InternalStructures
    }
}
