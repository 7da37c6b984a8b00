/*
 * Declares the COM interface through which the runtime's data access library reads memory, threads
 * and images of a target process. XCLRDacLibrary hands an object implementing it to
 * CLRDataCreateInstance.
 */
using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace Melnotro.Performance.StackWalk.XCLR
{
    /// <summary>
    /// The data target through which the runtime data access library reads the target process.
    /// </summary>
    [ComVisible(true)]
    [Guid("3E11CCEE-D08B-43e5-AF01-32717A64DA03")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICLRDataTarget
    {
        /// <summary>
        /// PreserveSig keeps each HRESULT as the int return value, so a failure comes back as a
        /// code instead of an exception. In an IUnknown-based interface the order of these members
        /// is the order of the vtable slots, so it must not change.
        /// </summary>
        [PreserveSig]
        int GetMachineType(out uint machineType);

        [PreserveSig]
        int GetPointerSize(out uint pointerSize);

        [PreserveSig]
        int GetImageBase([MarshalAs(UnmanagedType.LPWStr)] string imagePath, out ulong baseAddress);

        [PreserveSig]
        int ReadVirtual(ulong address, IntPtr buffer, uint bytesRequested, out uint bytesRead);

        [PreserveSig]
        int WriteVirtual(ulong address, IntPtr buffer, uint bytesRequested, out uint bytesWritten);

        [PreserveSig]
        int GetTLSValue(uint threadId, uint index, out ulong value);

        [PreserveSig]
        int SetTLSValue(uint threadId, uint index, ulong value);

        [PreserveSig]
        int GetCurrentThreadID(out uint threadId);

        [PreserveSig]
        int GetThreadContext(uint threadId, uint contextFlags, uint contextSize, IntPtr context);

        [PreserveSig]
        int SetThreadContext(uint threadId, uint contextSize, IntPtr context);

        [PreserveSig]
        int Request(uint reqCode, uint inBufferSize, IntPtr inBuffer, uint outBufferSize, IntPtr outBuffer);
    }
}
