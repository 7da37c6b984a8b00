/*
 * Wraps Win32 queries about processes, threads and modules in .NET-friendly results.
 * GetModuleHandles enumerates a process's modules and GetModuleInfoByHandle turns each handle into
 * base, size and path. CheckProcess converts a null or exited Process into
 * ProcessFinishedException. GetProcessById returns null instead of throwing for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Melnotro.Performance.WinAPI
{
    /// <summary>
    /// Processor architectures as GetNativeSystemInfo reports them.
    /// </summary>
    public enum ProcessorType : ushort
    {
        X86 = 0,
        Arm = 5,
        Amd64 = 9,
        Arm64 = 12,
    }

    public struct ModuleInformation
    {
        public long BaseAddress;
        public uint SizeOfImage;
        public string FilePath;
    }

    public static class SystemUtils
    {
        public static ProcessorType GetProcessorType()
        {
            Kernel32.GetNativeSystemInfo(out var systemInfo);
            // Values outside the declared members still cast and come back as unnamed enum values.
            return (ProcessorType)systemInfo.ProcessorArchitecture;
        }

        /// <summary>
        /// Throws ProcessFinishedException once the process has exited.
        /// </summary>
        public static void CheckProcess(Process process)
        {
            if (process == null || process.HasExited)
            {
                // A null process leaves the id blank in the message.
                throw new ProcessFinishedException($"Process {process?.Id} has finished.");
            }
        }

        public static int GetCurrentThreadOsId() => (int)Kernel32.GetCurrentThreadId();

        public static Process GetProcessById(int processId)
        {
            try
            {
                return Process.GetProcessById(processId);
            }
            catch (ArgumentException)
            {
                // Process.GetProcessById throws ArgumentException when no process has that id.
                return null;
            }
        }

        /// <summary>
        /// The thread that owns the main window, or the first thread of a process with no window.
        /// </summary>
        public static int GetProcessUIThreadId(Process process)
        {
            var window = process.MainWindowHandle;
            if (window != IntPtr.Zero)
            {
                // The return value is the window's thread id; the process id is discarded.
                return (int)User32.GetWindowThreadProcessId(window, out _);
            }
            return process.Threads[0].Id;
        }

        public static IList<IntPtr> GetModuleHandles(IntPtr processHandle)
        {
            var handles = new IntPtr[1024];
            while (true)
            {
                // Both size and needed are in bytes, so counts are multiplied or divided by the
                // pointer size.
                var size = (uint)(handles.Length * IntPtr.Size);
                if (!Psapi.EnumProcessModulesEx(processHandle, handles, size, out var needed, Psapi.LIST_MODULES_ALL))
                {
                    throw new Exception($"EnumProcessModulesEx has failed with error {Marshal.GetLastWin32Error()}");
                }
                var count = (int)(needed / IntPtr.Size);
                // For example, 1500 modules on x64 give needed = 12000, more than 8192, so the
                // array grows to 1500 and the loop retries; when the list fits, the array is
                // trimmed to count.
                if (needed <= size)
                {
                    Array.Resize(ref handles, count);
                    return handles;
                }
                handles = new IntPtr[count];
            }
        }

        public static ModuleInformation GetModuleInfoByHandle(IntPtr processHandle, IntPtr moduleHandle)
        {
            // Return values are not checked, so a failed call leaves the struct as
            // GetModuleInformation left it.
            Psapi.GetModuleInformation(processHandle, moduleHandle, out var info, (uint)Marshal.SizeOf<MODULEINFO>());
            var fileName = new StringBuilder(1024);
            // Paths longer than the 1024-character buffer come back truncated.
            Psapi.GetModuleFileNameExW(processHandle, moduleHandle, fileName, (uint)fileName.Capacity);
            return new ModuleInformation
            {
                BaseAddress = info.BaseOfDll.ToInt64(),
                SizeOfImage = info.SizeOfImage,
                FilePath = fileName.ToString(),
            };
        }

        /// <summary>
        /// Native images of managed assemblies are named *.ni.dll or *.ni.exe.
        /// </summary>
        public static bool IsNativeImageModule(string moduleName)
        {
            if (string.IsNullOrEmpty(moduleName))
            {
                return false;
            }
            // "System.ni.dll" gives "System.ni" and matches; "System.dll" gives "System" and does
            // not; case is ignored.
            return Path.GetFileNameWithoutExtension(moduleName).EndsWith(".ni", StringComparison.OrdinalIgnoreCase);
        }
    }
}
