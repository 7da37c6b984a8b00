/*
 * Wraps the runtime's process interface returned by CLRDataCreateInstance and calls two of its
 * operations through function pointers read from its vtable: turning a code address into a runtime
 * name, and into a method token plus IL offset. Each public method first passes the delegate
 * fields it needs, with the matching vtable slot, to InitDelegate, then calls them with Self as
 * the first argument. The owning XCLRDacLibrary is kept so method instances found by address can
 * be wrapped with the same library.
 */
using System;
using System.Runtime.InteropServices;
using Melnotro.Performance.StackWalk.ComInterop;

// ReSharper disable InconsistentNaming

namespace Melnotro.Performance.StackWalk.XCLR
{
    /// <summary>
    /// The runtime's view of the target process: names and IL positions of managed code addresses.
    /// </summary>
    internal sealed class XCLRDataProcess : CallableComWrapper
    {
        /// <summary>
        /// Size in chars of the stack buffer for names; a longer name is cut to 1023 characters.
        /// </summary>
        private const int MaxNameLength = 1024;
        private static readonly Guid IID_IXCLRDataProcess = new Guid("5C552AB6-FC09-4CB3-8E36-22FA03C798B7");
        private readonly XCLRDacLibrary library;
        private GetRuntimeNameByAddressDelegate getRuntimeNameByAddress;
        private StartEnumMethodInstancesByAddressDelegate startEnumMethodInstancesByAddress;
        private EnumMethodInstanceByAddressDelegate enumMethodInstanceByAddress;
        private EndEnumMethodInstancesByAddressDelegate endEnumMethodInstancesByAddress;

        public XCLRDataProcess(XCLRDacLibrary library, IntPtr pUnknown)
            : base(library?.OwningLibrary, IID_IXCLRDataProcess, pUnknown)
        {
            this.library = library;
        }

        private unsafe ref readonly IXCLRDataProcessVtable VTable => ref *(IXCLRDataProcessVtable*)_vtable;

        public unsafe bool GetRuntimeNameByAddress(ulong address, out string name)
        {
            InitDelegate(ref getRuntimeNameByAddress, VTable.GetRuntimeNameByAddress);
            char* buffer = stackalloc char[MaxNameLength];
            // The flags argument is 0 and the displacement is discarded; a failed call or a zero
            // length gives false with a null name.
            if (!(bool)getRuntimeNameByAddress(Self, address, 0, MaxNameLength, out var nameLength, buffer, out _) || nameLength == 0)
            {
                name = null;
                return false;
            }
            // The length counts the terminating NUL.
            name = new string(buffer, 0, (int)Math.Min(nameLength, MaxNameLength) - 1);
            return true;
        }

        /// <summary>
        /// The metadata token of the method at the address and the IL offset within it.
        /// </summary>
        public bool GetManagedCodeDataByAddress(ulong address, out uint methodToken, out uint ilOffset)
        {
            methodToken = 0;
            ilOffset = 0;
            InitDelegate(ref startEnumMethodInstancesByAddress, VTable.StartEnumMethodInstancesByAddress);
            InitDelegate(ref enumMethodInstanceByAddress, VTable.EnumMethodInstanceByAddress);
            InitDelegate(ref endEnumMethodInstancesByAddress, VTable.EndEnumMethodInstancesByAddress);
            // IntPtr.Zero is passed for the app domain argument; when the enumeration can't start
            // there is no handle, and nothing is ended.
            if (!(bool)startEnumMethodInstancesByAddress(Self, address, IntPtr.Zero, out var handle))
            {
                return false;
            }
            try
            {
                // Only the first method instance at the address is used.
                if (!(bool)enumMethodInstanceByAddress(Self, ref handle, out var methodPointer))
                {
                    return false;
                }
                // The wrapper around the method instance is disposed when this block ends, on
                // every return path.
                using (var method = new XCLRDataMethodInstance(library, methodPointer))
                {
                    if (!method.GetTokenAndScope(out methodToken, out var module))
                    {
                        return false;
                    }
                    // The module pointer from GetTokenAndScope is released at once, since only the
                    // token is kept.
                    if (module != IntPtr.Zero)
                    {
                        Marshal.Release(module);
                    }
                    return method.GetILOffsetByAddress(address, out ilOffset);
                }
            }
            finally
            {
                // Runs after every exit from the try block, including the early false returns, so
                // a started enumeration is always ended.
                endEnumMethodInstancesByAddress(Self, handle);
            }
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private unsafe delegate HResult GetRuntimeNameByAddressDelegate(
            [In] IntPtr self, ulong address, uint flags, uint bufferLength, out uint nameLength, char* nameBuffer, out ulong displacement);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate HResult StartEnumMethodInstancesByAddressDelegate([In] IntPtr self, ulong address, IntPtr appDomain, out ulong handle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate HResult EnumMethodInstanceByAddressDelegate([In] IntPtr self, ref ulong handle, out IntPtr method);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate HResult EndEnumMethodInstancesByAddressDelegate([In] IntPtr self, ulong handle);

        /// <summary>
        /// The field order mirrors the slot order of the interface's vtable. The private fields
        /// only hold places, and removing or reordering any of them would shift the public slots
        /// onto the wrong functions.
        /// </summary>
        private readonly struct IXCLRDataProcessVtable
        {
#pragma warning disable 169 // ReSharper disable UnassignedField.Local
            private readonly IntPtr Flush;
            private readonly IntPtr StartEnumTasks;
            private readonly IntPtr EnumTask;
            private readonly IntPtr EndEnumTasks;
            private readonly IntPtr GetTaskByOSThreadID;
            private readonly IntPtr GetTaskByUniqueID;
            private readonly IntPtr GetFlags;
            private readonly IntPtr IsSameObject;
            private readonly IntPtr GetManagedObject;
            private readonly IntPtr GetDesiredExecutionState;
            private readonly IntPtr SetDesiredExecutionState;
            private readonly IntPtr GetAddressType;
            public readonly IntPtr GetRuntimeNameByAddress;
            private readonly IntPtr StartEnumAppDomains;
            private readonly IntPtr EnumAppDomain;
            private readonly IntPtr EndEnumAppDomains;
            private readonly IntPtr GetAppDomainByUniqueID;
            private readonly IntPtr StartEnumAssemblies;
            private readonly IntPtr EnumAssembly;
            private readonly IntPtr EndEnumAssemblies;
            private readonly IntPtr StartEnumModules;
            private readonly IntPtr EnumModule;
            private readonly IntPtr EndEnumModules;
            private readonly IntPtr GetModuleByAddress;
            public readonly IntPtr StartEnumMethodInstancesByAddress;
            public readonly IntPtr EnumMethodInstanceByAddress;
            public readonly IntPtr EndEnumMethodInstancesByAddress;
#pragma warning restore 169 // ReSharper restore UnassignedField.Local
        }
    }
}
