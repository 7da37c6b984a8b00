/*
 * Declares the psapi.dll functions that list a process's modules and read their base, size and
 * file path; SystemUtils wraps them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Melnotro.Performance.WinAPI
{
    [StructLayout(LayoutKind.Sequential)]
    public struct MODULEINFO
    {
        public IntPtr BaseOfDll;
        public uint SizeOfImage;
        public IntPtr EntryPoint;
    }

    public static class Psapi
    {
        private const string DllName = "psapi.dll";

        /// <summary>
        /// Asks for both 32-bit and 64-bit modules.
        /// </summary>
        public const uint LIST_MODULES_ALL = 0x03;

        /// <summary>
        /// Returns the mapped file's path in device form rather than with a drive letter.
        /// </summary>
        [DllImport(DllName, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint GetMappedFileNameW(IntPtr process, IntPtr address, StringBuilder fileName, uint size);

        /// <summary>
        /// Size and needed are byte counts. needed can exceed size, and then only the first size
        /// bytes of handles are filled.
        /// </summary>
        [DllImport(DllName, SetLastError = true)]
        public static extern bool EnumProcessModulesEx(IntPtr process, [Out] IntPtr[] modules, uint size, out uint needed, uint filterFlag);

        [DllImport(DllName, SetLastError = true)]
        public static extern bool GetModuleInformation(IntPtr process, IntPtr module, out MODULEINFO moduleInfo, uint size);

        [DllImport(DllName, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint GetModuleFileNameExW(IntPtr process, IntPtr module, StringBuilder fileName, uint size);
    }
}
