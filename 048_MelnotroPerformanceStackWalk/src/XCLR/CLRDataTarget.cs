/*
 * Lets the runtime's data access library read the target process by implementing ICLRDataTarget
 * over a Process. Reads go through ReadProcessMemory on the process handle, and image bases come
 * from the process's module list. Thread contexts are fetched by opening each thread with
 * GET_CONTEXT. Every write, TLS and request member returns E_NOTIMPL. The machine type is always
 * AMD64, and the pointer size is that of the current process, so it matches the target only when
 * both have the same bitness.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Melnotro.Performance.StackWalk.ComInterop;
using Melnotro.Performance.WinAPI;

namespace Melnotro.Performance.StackWalk.XCLR
{
    /// <summary>
    /// Reads memory, module bases and thread contexts of the target process for the runtime data
    /// access library; it never writes to the target.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class CLRDataTarget : ICLRDataTarget
    {
        /// <summary>
        /// The offset of ContextFlags in AMD64_CONTEXT, after six 8-byte home slots.
        /// </summary>
        private const int ContextFlagsOffset = 0x30;
        private readonly Process targetProcess;

        public CLRDataTarget(Process targetProcess)
        {
            this.targetProcess = targetProcess;
        }

        public int GetMachineType(out uint machineType)
        {
            machineType = (uint)MachineType.IMAGE_FILE_MACHINE_AMD64;
            return HResult.S_OK;
        }

        public int GetPointerSize(out uint pointerSize)
        {
            pointerSize = (uint)IntPtr.Size;
            return HResult.S_OK;
        }

        public int GetImageBase(string imagePath, out ulong baseAddress)
        {
            // Only the file name is compared, so the first loaded module with that name wins
            // whatever its directory.
            var imageName = Path.GetFileName(imagePath);
            foreach (ProcessModule module in targetProcess.Modules)
            {
                if (string.Equals(module.ModuleName, imageName, StringComparison.OrdinalIgnoreCase))
                {
                    baseAddress = (ulong)module.BaseAddress.ToInt64();
                    return HResult.S_OK;
                }
            }
            baseAddress = 0;
            return HResult.E_FAIL;
        }

        public int ReadVirtual(ulong address, IntPtr buffer, uint bytesRequested, out uint bytesRead)
        {
            // bytesRead is reported even on failure. A partial read returns E_FAIL with the copied
            // byte count.
            var ok = Kernel32.ReadProcessMemory(targetProcess.Handle, new IntPtr((long)address), buffer, new IntPtr(bytesRequested), out var read);
            bytesRead = (uint)read.ToInt64();
            return ok ? HResult.S_OK : HResult.E_FAIL;
        }

        public int WriteVirtual(ulong address, IntPtr buffer, uint bytesRequested, out uint bytesWritten)
        {
            bytesWritten = 0;
            return HResult.E_NOTIMPL;
        }

        public int GetTLSValue(uint threadId, uint index, out ulong value)
        {
            value = 0;
            return HResult.E_NOTIMPL;
        }

        public int SetTLSValue(uint threadId, uint index, ulong value) => HResult.E_NOTIMPL;

        public int GetCurrentThreadID(out uint threadId)
        {
            threadId = 0;
            return HResult.E_NOTIMPL;
        }

        public int GetThreadContext(uint threadId, uint contextFlags, uint contextSize, IntPtr context)
        {
            var thread = Kernel32.OpenThread(ThreadAccess.GET_CONTEXT, false, threadId);
            if (thread == IntPtr.Zero)
            {
                return HResult.E_FAIL;
            }
            try
            {
                // GetThreadContext reads ContextFlags from the buffer to pick which registers to
                // fill, so the requested flags go in first; contextSize is not used.
                Marshal.WriteInt32(context, ContextFlagsOffset, (int)contextFlags);
                return Kernel32.GetThreadContext(thread, context) ? HResult.S_OK : HResult.E_FAIL;
            }
            finally
            {
                // The handle is closed on every path, including when the context read fails.
                Kernel32.CloseHandle(thread);
            }
        }

        public int SetThreadContext(uint threadId, uint contextSize, IntPtr context) => HResult.E_NOTIMPL;

        public int Request(uint reqCode, uint inBufferSize, IntPtr inBuffer, uint outBufferSize, IntPtr outBuffer) => HResult.E_NOTIMPL;
    }
}
