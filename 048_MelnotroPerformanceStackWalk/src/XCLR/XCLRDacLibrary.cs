/*
 * Loads the data access library from a path, finds its CLRDataCreateInstance export and calls it
 * with a COM pointer to a CLRDataTarget for the target process, then wraps the returned interface
 * in an XCLRDataProcess. The loaded module is held in OwningLibrary and passed on to the wrappers.
 * All of this happens in the constructor, and any failure throws, so a constructed object always
 * has DataProcess set.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Melnotro.Performance.StackWalk.ComInterop;
using Melnotro.Performance.WinAPI;

namespace Melnotro.Performance.StackWalk.XCLR
{
    /// <summary>
    /// Loads the runtime data access library and opens the target process through it.
    /// </summary>
    internal sealed class XCLRDacLibrary
    {
        private static readonly Guid IID_IXCLRDataProcess = new Guid("5C552AB6-FC09-4CB3-8E36-22FA03C798B7");

        /// <summary>
        /// Kept so the data target lives as long as the library may call it.
        /// </summary>
        private readonly CLRDataTarget dataTarget;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int CLRDataCreateInstanceDelegate(ref Guid interfaceId, IntPtr dataTarget, out IntPtr instance);

        public XCLRDacLibrary(string dacDllPath, Process targetProcess)
        {
            var module = Kernel32.LoadLibrary(dacDllPath);
            if (module == IntPtr.Zero)
            {
                throw new DllNotFoundException($"Library {dacDllPath} cannot be loaded, error {Marshal.GetLastWin32Error()}");
            }
            OwningLibrary = new SafeLibraryHandle(module);

            var createInstanceAddress = Kernel32.GetProcAddress(module, "CLRDataCreateInstance");
            if (createInstanceAddress == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException($"CLRDataCreateInstance not found in {dacDllPath}");
            }
            // The export is called through a delegate marshalled from its address with the stdcall
            // convention declared above.
            var createInstance = Marshal.GetDelegateForFunctionPointer<CLRDataCreateInstanceDelegate>(createInstanceAddress);

            dataTarget = new CLRDataTarget(targetProcess);
            // The COM pointer carries its own reference, which the finally block releases whether
            // creation succeeds or throws; the field keeps the managed object alive.
            var dataTargetPointer = Marshal.GetComInterfaceForObject(dataTarget, typeof(ICLRDataTarget));
            try
            {
                var interfaceId = IID_IXCLRDataProcess;
                // interfaceId is a local copy because the delegate takes the GUID by ref.
                var hr = createInstance(ref interfaceId, dataTargetPointer, out var instance);
                if (hr != HResult.S_OK)
                {
                    throw new COMException("CLRDataCreateInstance has failed", hr);
                }
                DataProcess = new XCLRDataProcess(this, instance);
            }
            finally
            {
                Marshal.Release(dataTargetPointer);
            }
        }

        public SafeLibraryHandle OwningLibrary { get; }

        public XCLRDataProcess DataProcess { get; }
    }
}
