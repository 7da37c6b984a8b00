/*
 * Declares the dbghelp.dll entry points and structures used to walk a native stack and resolve
 * symbols. A session starts with SymInitialize on a process handle, may add SymSetOptions,
 * SymSetSearchPathW and SymRegisterCallbackW64, loads modules with SymLoadModuleExW, and ends with
 * SymCleanup. StackWalk64 moves a STACKFRAME64 to the calling frame on each call, using a context
 * record and the callback delegates. SymFunctionTableAccess64 and SymGetModuleBase64 match two of
 * those delegate signatures. The structs are sequential so their fields line up with the native
 * layouts.
 */
using System;
using System.Runtime.InteropServices;

namespace Melnotro.Performance.WinAPI
{
    public enum AddressMode : uint
    {
        AddrMode1616 = 0,
        AddrMode1632 = 1,
        AddrModeReal = 2,
        AddrModeFlat = 3,
    }

    public enum MachineType : uint
    {
        IMAGE_FILE_MACHINE_AMD64 = 0x8664,
    }

    /// <summary>
    /// Offset, Segment and Mode take 8, 2 and 4 bytes, padded to 16. Flat addresses use
    /// AddrModeFlat and leave Segment zero.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ADDRESS64
    {
        public ulong Offset;
        public ushort Segment;
        public AddressMode Mode;
    }

    /// <summary>
    /// Kernel-mode unwind data that user-mode walks leave zeroed. Its size is part of STACKFRAME64,
    /// so no field can be dropped without shifting the frame layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct KDHELP64
    {
        public ulong Thread;
        public uint ThCallbackStack;
        public uint ThCallbackBStore;
        public uint NextCallback;
        public uint FramePointer;
        public ulong KiCallUserMode;
        public ulong KeUserCallbackDispatcher;
        public ulong SystemRangeStart;
        public ulong KiUserExceptionDispatcher;
        public ulong StackBase;
        public ulong StackLimit;
        public uint BuildVersion;
        public uint RetpolineStubFunctionTableSize;
        public ulong RetpolineStubFunctionTable;
        public uint RetpolineStubOffset;
        public uint RetpolineStubSize;
        public fixed ulong Reserved0[2];
    }

    /// <summary>
    /// StackWalk64 reads and updates this through a pointer, so it lives in unmanaged memory.
    /// Before the first call, AddrPC, AddrFrame and AddrStack are seeded flat from the context's
    /// Rip, Rbp and Rsp. Each true return is one more frame; false ends the walk.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct STACKFRAME64
    {
        public ADDRESS64 AddrPC;
        public ADDRESS64 AddrReturn;
        public ADDRESS64 AddrFrame;
        public ADDRESS64 AddrStack;
        public ADDRESS64 AddrBStore;
        public IntPtr FuncTableEntry;
        public fixed ulong Params[4];
        public int Far;
        public int Virtual;
        public fixed ulong Reserved[3];
        public KDHELP64 KdHelp;
    }

    /// <summary>
    /// With CharSet.Ansi the char array marshals as 128 one-byte characters. SizeOfStruct and
    /// MaxNameLength are filled in by the caller before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct IMAGEHLP_SYMBOL64
    {
        public uint SizeOfStruct;
        public ulong Address;
        public uint Size;
        public uint Flags;
        public uint MaxNameLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public char[] Name;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGEHLP_DEFERRED_SYMBOL_LOAD
    {
        public uint SizeOfStruct;
        public ulong BaseOfImage;
        public uint CheckSum;
        public uint TimeDateStamp;
        /// <summary>
        /// WCHAR[MAX_PATH + 1] of the wide-character callback.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 261 * 2)]
        public byte[] FileName;
        public int Reparse;
        public IntPtr File;
        public uint Flags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGEHLP_CBA_EVENT
    {
        public uint Severity;
        public uint Code;
        public IntPtr Desc;
        public IntPtr Object;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IMAGEHLP_CBA_READ_MEMORY
    {
        public ulong Address;
        public IntPtr Buffer;
        public uint Bytes;
        public IntPtr BytesReadPtr;
    }

    public static class DbgHelp
    {
        private const string DllName = "dbghelp.dll";

        /// <summary>
        /// With this option set, dbghelp sends diagnostic text to the registered callback under
        /// CBA_DEBUG_INFO.
        /// </summary>
        public const uint SYMOPT_DEBUG = 0x80000000;

        /// <summary>
        /// These are the actionCode values the registered callback receives. For the deferred-load
        /// codes, callbackData points to IMAGEHLP_DEFERRED_SYMBOL_LOAD; for CBA_EVENT it points to
        /// IMAGEHLP_CBA_EVENT, and for CBA_READ_MEMORY to IMAGEHLP_CBA_READ_MEMORY.
        /// </summary>
        public const uint CBA_DEFERRED_SYMBOL_LOAD_START = 0x00000001;
        public const uint CBA_DEFERRED_SYMBOL_LOAD_COMPLETE = 0x00000002;
        public const uint CBA_READ_MEMORY = 0x00000006;
        public const uint CBA_DEFERRED_SYMBOL_LOAD_CANCEL = 0x00000007;
        public const uint CBA_EVENT = 0x00000010;
        public const uint CBA_DEBUG_INFO = 0x10000000;

        /// <summary>
        /// A delegate handed to native code must stay referenced while native code may call it. For
        /// StackWalk64 that is the duration of the call; for a registered callback it is as long as
        /// the registration lasts.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool ReadProcessMemoryRoutine64(IntPtr process, ulong baseAddress, IntPtr buffer, uint size, out uint bytesRead);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate IntPtr FunctionTableAccessRoutine64(IntPtr process, ulong addressBase);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate ulong GetModuleBaseRoutine64(IntPtr process, ulong address);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate ulong TranslateAddressRoutine64(IntPtr process, IntPtr thread, IntPtr address);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool SymbolRegisteredCallbackDelegate(IntPtr process, uint actionCode, IntPtr callbackData, IntPtr userContext);

        /// <summary>
        /// The frame and context are raw pointers. StackWalk64 can change the context record as it
        /// unwinds, so a context that is still needed afterwards should be copied first.
        /// </summary>
        [DllImport(DllName, SetLastError = true)]
        public static extern bool StackWalk64(uint machineType, IntPtr process, IntPtr thread, IntPtr stackFrame, IntPtr contextRecord,
            ReadProcessMemoryRoutine64 readMemoryRoutine, FunctionTableAccessRoutine64 functionTableAccessRoutine,
            GetModuleBaseRoutine64 getModuleBaseRoutine, TranslateAddressRoutine64 translateAddress);

        [DllImport(DllName, SetLastError = true)]
        public static extern IntPtr SymFunctionTableAccess64(IntPtr process, ulong addressBase);

        [DllImport(DllName, SetLastError = true)]
        public static extern ulong SymGetModuleBase64(IntPtr process, ulong address);

        [DllImport(DllName, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool SymSetSearchPathW(IntPtr process, string searchPath);

        [DllImport(DllName, SetLastError = true)]
        public static extern bool SymCleanup(IntPtr process);

        [DllImport(DllName)]
        public static extern uint SymGetOptions();

        [DllImport(DllName)]
        public static extern uint SymSetOptions(uint options);

        /// <summary>
        /// With best-fit mapping off, characters that have no ANSI equivalent are not replaced by
        /// look-alike characters in the search path.
        /// </summary>
        [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi, BestFitMapping = false)]
        public static extern bool SymInitialize(IntPtr process, string userSearchPath, bool invadeProcess);

        /// <summary>
        /// userContext comes back unchanged as the callback's last argument.
        /// </summary>
        [DllImport(DllName, SetLastError = true)]
        public static extern bool SymRegisterCallbackW64(IntPtr process, SymbolRegisteredCallbackDelegate callback, IntPtr userContext);

        /// <summary>
        /// Returns the module's base address, or 0 on failure. A dllSize of 0 lets dbghelp take the
        /// size from the image.
        /// </summary>
        [DllImport(DllName, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern ulong SymLoadModuleExW(IntPtr process, IntPtr file, string imageName, string moduleName,
            ulong baseOfDll, uint dllSize, IntPtr data, uint flags);

        /// <summary>
        /// The displacement is passed as a pointer value; 0 is a null pointer, so it is not returned.
        /// </summary>
        [DllImport(DllName, SetLastError = true)]
        public static extern bool SymGetSymFromAddr64(IntPtr process, ulong address, ulong displacement, IntPtr symbol);
    }
}
