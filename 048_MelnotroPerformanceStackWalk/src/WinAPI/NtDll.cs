/*
 * Declares the ntdll.dll exports and layouts for reading the function tables that runtimes
 * register for generated code, so a walker can find unwind data outside mapped images.
 * RtlGetFunctionTableListHead returns the head of a list of DYNAMIC_FUNCTION_TABLE entries chained
 * through ListEntry. NtReadVirtualMemory reads such entries from another process.
 */
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Performance.WinAPI
{
    public enum NtStatus : uint
    {
        STATUS_SUCCESS = 0x00000000,
        /// <summary>
        /// Returned when only part of the requested range could be read.
        /// </summary>
        STATUS_PARTIAL_COPY = 0x8000000D,
    }

    public enum FUNCTION_TABLE_TYPE : int
    {
        RF_SORTED = 0,
        RF_UNSORTED = 1,
        /// <summary>
        /// Callback tables carry no entry array; their entries come from Callback, or from
        /// OutOfProcessCallbackDll when read from another process.
        /// </summary>
        RF_CALLBACK = 2,
        RF_KERNEL_DYNAMIC = 3,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LIST_ENTRY
    {
        public IntPtr Flink;
        public IntPtr Blink;
    }

    /// <summary>
    /// An entry of the list of function tables that a runtime registered for generated code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DYNAMIC_FUNCTION_TABLE
    {
        public LIST_ENTRY ListEntry;
        public IntPtr FunctionTable;
        public long TimeStamp;
        public ulong MinimumAddress;
        public ulong MaximumAddress;
        public ulong BaseAddress;
        public IntPtr Callback;
        public IntPtr Context;
        public IntPtr OutOfProcessCallbackDll;
        public FUNCTION_TABLE_TYPE Type;
        public uint EntryCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGE_RUNTIME_FUNCTION_ENTRY
    {
        /// <summary>
        /// Both addresses are RVAs relative to the owning table's BaseAddress.
        /// </summary>
        public uint BeginAddress;
        public uint EndAddress;
        public uint UnwindInfoAddress;
    }

    public static class NtDll
    {
        private const string DllName = "ntdll.dll";

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate NtStatus OutOfProcessFunctionTableCallbackDelegate(IntPtr process, IntPtr tableAddress, out uint entries, out IntPtr functions);

        [DllImport(DllName)]
        public static extern IntPtr RtlGetFunctionTableListHead();

        [DllImport(DllName)]
        public static extern NtStatus NtReadVirtualMemory(IntPtr process, IntPtr baseAddress, IntPtr buffer, uint bytesToRead, ref uint bytesRead);
    }
}
