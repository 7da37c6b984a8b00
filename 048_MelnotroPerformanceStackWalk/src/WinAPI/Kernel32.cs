/*
 * Declares the kernel32.dll functions used to capture a thread's registers, read another process's
 * memory, load libraries and query system and memory information, along with their flag enums and
 * structs. GetThreadContext needs a thread handle opened with GET_CONTEXT. It gives consistent
 * registers only while the thread is held by SuspendThread through a SUSPEND_RESUME handle;
 * ResumeThread and CloseHandle then release it. AMD64_CONTEXT is the buffer GetThreadContext
 * fills, and its ContextFlags must be set first to choose which register groups to copy.
 */
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Performance.WinAPI
{
    /// <summary>
    /// Access rights for OpenThread.
    /// </summary>
    [Flags]
    public enum ThreadAccess : uint
    {
        /// <summary>
        /// Flags combine bitwise; a context capture of a running thread needs both rights.
        /// </summary>
        SUSPEND_RESUME = 0x0002,
        GET_CONTEXT = 0x0008,
    }

    /// <summary>
    /// Console control events passed to a SetConsoleCtrlHandler routine.
    /// </summary>
    public enum CtrlType : uint
    {
        CTRL_C_EVENT = 0,
        CTRL_BREAK_EVENT = 1,
        CTRL_CLOSE_EVENT = 2,
        CTRL_LOGOFF_EVENT = 5,
        CTRL_SHUTDOWN_EVENT = 6,
    }

    public static class Kernel32
    {
        private const string DllName = "kernel32.dll";

        /// <summary>
        /// The handler must stay referenced while it is registered; returning true marks the event
        /// handled.
        /// </summary>
        public delegate bool ConsoleHandlerDelegate(CtrlType ctrlType);

        [DllImport(DllName, SetLastError = true)]
        public static extern bool SetConsoleCtrlHandler(ConsoleHandlerDelegate handler, bool add);

        [DllImport(DllName, SetLastError = true)]
        public static extern IntPtr OpenThread(ThreadAccess desiredAccess, bool inheritHandle, uint threadId);

        /// <summary>
        /// The SetLastError = true imports save their error for Marshal.GetLastWin32Error; this
        /// import reads the thread's value at the moment of the call.
        /// </summary>
        [DllImport(DllName)]
        public static extern uint GetLastError();

        [DllImport(DllName)]
        public static extern uint GetCurrentThreadId();

        /// <summary>
        /// Returns the previous suspend count, or uint.MaxValue on failure; each successful suspend
        /// needs one ResumeThread.
        /// </summary>
        [DllImport(DllName, SetLastError = true)]
        public static extern uint SuspendThread(IntPtr threadHandle);

        [DllImport(DllName, SetLastError = true)]
        public static extern uint ResumeThread(IntPtr threadHandle);

        [DllImport(DllName, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport(DllName, SetLastError = true)]
        public static extern bool GetThreadContext(IntPtr threadHandle, IntPtr context);

        [DllImport(DllName, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibrary(string fileName);

        [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi, BestFitMapping = false)]
        public static extern IntPtr GetProcAddress(IntPtr module, string procName);

        [DllImport(DllName, SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// Size and bytesRead are pointer-sized. bytesRead reports how much was copied even when
        /// the call returns false after a partial read.
        /// </summary>
        [DllImport(DllName, SetLastError = true)]
        public static extern bool ReadProcessMemory(IntPtr process, IntPtr baseAddress, IntPtr buffer, IntPtr size, out IntPtr bytesRead);

        [DllImport(DllName)]
        public static extern void GetNativeSystemInfo(out SYSTEM_INFO systemInfo);

        /// <summary>
        /// Length must be set to the struct size before the call.
        /// </summary>
        [DllImport(DllName, SetLastError = true)]
        public static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX buffer);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEM_INFO
    {
        /// <summary>
        /// SystemUtils.GetProcessorType casts this field to ProcessorType.
        /// </summary>
        public ushort ProcessorArchitecture;
        public ushort Reserved;
        public uint PageSize;
        public IntPtr MinimumApplicationAddress;
        public IntPtr MaximumApplicationAddress;
        public IntPtr ActiveProcessorMask;
        public uint NumberOfProcessors;
        public uint ProcessorType;
        public uint AllocationGranularity;
        public ushort ProcessorLevel;
        public ushort ProcessorRevision;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MEMORYSTATUSEX
    {
        public uint Length;
        public uint MemoryLoad;
        public ulong TotalPhys;
        public ulong AvailPhys;
        public ulong TotalPageFile;
        public ulong AvailPageFile;
        public ulong TotalVirtual;
        public ulong AvailVirtual;
        public ulong AvailExtendedVirtual;
    }

    /// <summary>
    /// The x64 CONTEXT record (1232 bytes); GetThreadContext needs it 16-byte aligned, which
    /// AllocHGlobal gives on x64.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct AMD64_CONTEXT
    {
        /// <summary>
        /// The six 8-byte home slots take 0x30 bytes, so ContextFlags sits at offset 0x30, the
        /// offset CLRDataTarget writes directly.
        /// </summary>
        public ulong P1Home, P2Home, P3Home, P4Home, P5Home, P6Home;
        public uint ContextFlags;
        public uint MxCsr;
        public ushort SegCs, SegDs, SegEs, SegFs, SegGs, SegSs;
        public uint EFlags;
        public ulong Dr0, Dr1, Dr2, Dr3, Dr6, Dr7;
        public ulong Rax, Rcx, Rdx, Rbx, Rsp, Rbp, Rsi, Rdi;
        public ulong R8, R9, R10, R11, R12, R13, R14, R15;
        /// <summary>
        /// Rip follows 248 bytes of earlier fields, at offset 0xF8.
        /// </summary>
        public ulong Rip;
        public fixed byte FltSave[512];
        public fixed byte VectorRegister[26 * 16];
        public ulong VectorControl;
        public ulong DebugControl;
        public ulong LastBranchToRip;
        public ulong LastBranchFromRip;
        public ulong LastExceptionToRip;
        public ulong LastExceptionFromRip;
    }
}
