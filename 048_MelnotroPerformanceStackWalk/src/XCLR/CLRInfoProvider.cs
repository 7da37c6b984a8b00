/*
 * Finds a file path for the Dac DLL in one of two ways. The first looks next to the assembly that
 * defines int in the running runtime. The second reads the target's dynamic function table list
 * and takes the out-of-process callback DLL name of its first table. Both write their result
 * through an out parameter and report success as a bool.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Melnotro.Performance.WinAPI;

namespace Melnotro.Performance.StackWalk.XCLR
{
    internal static class CLRInfoProvider
    {
        /// <summary>
        /// Uses the folder of the assembly that defines int. The out path is set even when that
        /// file is missing, but the method then returns false.
        /// </summary>
        public static bool TryGetDacDllFilePath(out string dllFilePath)
        {
            dllFilePath = null;
            Assembly assembly = typeof(int).Assembly;
            string sharedFrameworkFolder = Path.GetDirectoryName(assembly.Location);
            if (string.IsNullOrEmpty(sharedFrameworkFolder))
            {
                return false;
            }
            dllFilePath = Path.Combine(sharedFrameworkFolder, "mscordacwks.dll");
            return File.Exists(dllFilePath);
        }

        /// <summary>
        /// Reads the remote list from the head address obtained in this process, as StackWalker
        /// does, and uses only the first table it reaches.
        /// </summary>
        public static bool TryGetDacDllFilePathFromProcess(IntPtr hProcess, out string dllFilePath)
        {
            dllFilePath = null;

            IntPtr functionTableListHead = NtDll.RtlGetFunctionTableListHead();

            var listEntryPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LIST_ENTRY)));
            IntPtr functionTablePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DYNAMIC_FUNCTION_TABLE)));
            IntPtr dllBufferPtr = Marshal.AllocHGlobal(512);
            try
            {
                uint bytesRead = 0;
                NtStatus status = NtDll.NtReadVirtualMemory(hProcess, functionTableListHead, listEntryPtr, (uint)Marshal.SizeOf(typeof(LIST_ENTRY)), ref bytesRead);
                if (status != NtStatus.STATUS_SUCCESS)
                {
                    return false;
                }
                var listEntry = Marshal.PtrToStructure<LIST_ENTRY>(listEntryPtr);
                IntPtr functionTableAddr = listEntry.Flink;

                status = NtDll.NtReadVirtualMemory(hProcess, functionTableAddr, functionTablePtr, (uint)Marshal.SizeOf(typeof(DYNAMIC_FUNCTION_TABLE)), ref bytesRead);
                if (status != NtStatus.STATUS_SUCCESS)
                {
                    return false;
                }
                var functionTable = Marshal.PtrToStructure<DYNAMIC_FUNCTION_TABLE>(functionTablePtr);
                // ignore no invalid read status if we only read part of the string
                status = NtDll.NtReadVirtualMemory(hProcess, functionTable.OutOfProcessCallbackDll, dllBufferPtr, 512, ref bytesRead);
                if (status != NtStatus.STATUS_SUCCESS && (int)status != unchecked((int) NtStatus.STATUS_PARTIAL_COPY))
                {
                    return false;
                }
                dllFilePath = Marshal.PtrToStringUni(dllBufferPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(listEntryPtr);
                Marshal.FreeHGlobal(functionTablePtr);
                Marshal.FreeHGlobal(dllBufferPtr);
            }
            // Returns true whenever the reads succeed, even if the string read is empty.
            return true;
        }
    }
}
