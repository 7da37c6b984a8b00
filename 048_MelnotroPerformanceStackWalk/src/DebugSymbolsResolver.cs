/*
 * Turns instruction pointers of another process into module and method names. Prepare sets up a
 * DbgHelp symbol session on the process handle and a DAC library for the managed runtime, then
 * records each loaded module by handle and base address and registers it with DbgHelp. Frame names
 * come from the DAC for managed and native-image code and from DbgHelp symbols otherwise, and
 * modules are found by base address or by frame-name prefix. Dispose ends the symbol session.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Melnotro.Performance.StackWalk.XCLR;
using Melnotro.Performance.WinAPI;
using Melnotro.Performance.PE;

namespace Melnotro.Performance.StackWalk
{
    internal class DebugSymbolsResolver : Disposable
    {
        private Process targetProcess;
        private XCLRDacLibrary dacLibrary;
        private readonly bool internalDebugging;
        private bool alreadyInit;

        /// <summary>
        /// Modules seen so far, by the handle from module enumeration and by base address; entries
        /// are added and never removed, and the base-address map serves instruction-pointer
        /// lookups.
        /// </summary>
        private readonly Dictionary<IntPtr, IModuleInfo> modulesByHandles = new Dictionary<IntPtr, IModuleInfo>();
        private readonly Dictionary<long, IModuleInfo> modulesByBaseAddress = new Dictionary<long, IModuleInfo>();

        /// <summary>
        /// Must be called before any lookup, since they all use targetProcess. Symbol and DAC setup
        /// run only on the first call; the search path and module list are refreshed on every call,
        /// so calling again picks up modules loaded since.
        /// </summary>
        public void Prepare(Process targetProcess, string debugSymbolsPath = null)
        {
            this.targetProcess = targetProcess;
            SystemUtils.CheckProcess(targetProcess);

            if (!alreadyInit)
            {
                InitSymbols();
                InitXCLR();
                alreadyInit = true;
            }
            if (!string.IsNullOrEmpty(debugSymbolsPath))
            {
                DbgHelp.SymSetSearchPathW(targetProcess.Handle, debugSymbolsPath);
            }
            UpdateLoadedModules();
        }

        private void InitSymbols()
        {
            // Cleaning up first drops any symbol session left on this process handle, so
            // SymInitialize starts fresh.
            DbgHelp.SymCleanup(targetProcess.Handle);

            uint symOptions = DbgHelp.SymGetOptions();
            
            if (internalDebugging)
            {
                symOptions |= DbgHelp.SYMOPT_DEBUG;
            }

            DbgHelp.SymSetOptions(symOptions);
            // fInvadeProcess is false, so DbgHelp loads no modules by itself; UpdateLoadedModules
            // registers each one.
            DbgHelp.SymInitialize(targetProcess.Handle, null, false);

            if (internalDebugging)
            {
                symbolRegisteredCallback = SymbolRegisteredCallback;
                DbgHelp.SymRegisterCallbackW64(targetProcess.Handle, symbolRegisteredCallback, IntPtr.Zero);
            }
        }

        private void DeInitSymbols()
        {
            if (targetProcess == null)
            {
                return;
            }
            DbgHelp.SymRegisterCallbackW64(targetProcess.Handle, null, IntPtr.Zero);
            DbgHelp.SymCleanup(targetProcess.Handle);
        }


        /// <summary>
        /// Holding the delegate in a field keeps it reachable while DbgHelp holds a pointer to it;
        /// a delegate referenced only from native code could be collected.
        /// </summary>
        private DbgHelp.SymbolRegisteredCallbackDelegate symbolRegisteredCallback = null;

        /// <summary>
        /// Throws when the DAC path cannot be found or the file does not exist, which makes the
        /// first Prepare fail.
        /// </summary>
        private void InitXCLR()
        {
            SystemUtils.CheckProcess(targetProcess);
            if (!CLRInfoProvider.TryGetDacDllFilePath(out var dacDllPath) || string.IsNullOrEmpty(dacDllPath))
            {
                throw new Exception("Cannot get DAC library path");
            }
            if (!File.Exists(dacDllPath))
            {
                throw new DllNotFoundException($"Library {dacDllPath} not found");
            }
            dacLibrary = new XCLRDacLibrary(dacDllPath, targetProcess);
        }

        /// <summary>
        /// Skips handles already known, so only new modules are read: each gets PDB info from its
        /// PE image, goes into both maps, and is loaded into DbgHelp at its real base address and
        /// size.
        /// </summary>
        private void UpdateLoadedModules()
        {
            var moduleHandles = SystemUtils.GetModuleHandles(targetProcess.Handle);
            foreach (var handle in moduleHandles)
            {
                if (modulesByHandles.ContainsKey(handle))
                {
                    continue;
                }
                var moduleInfo = SystemUtils.GetModuleInfoByHandle(targetProcess.Handle, handle);
                IModuleInfo module = new ModuleInfo(moduleInfo.BaseAddress, moduleInfo.SizeOfImage, moduleInfo.FilePath);
                module.PdbInfo = PEUtils.ReadPdbInfoFromPEImage(module.LoadPath);
                modulesByHandles[handle] = module;
                modulesByBaseAddress[moduleInfo.BaseAddress] = module;
                DbgHelp.SymLoadModuleExW(
                    targetProcess.Handle, IntPtr.Zero, moduleInfo.FilePath, null,
                    (ulong)moduleInfo.BaseAddress, moduleInfo.SizeOfImage,
                    IntPtr.Zero, 0);
            }
        }

        /// <summary>
        /// Asks the managed runtime first for managed frames and native-image modules, then falls
        /// back to a DbgHelp symbol. The result is "module!method" with stray '!' trimmed:
        /// "app.dll" and "Main" give "app.dll!Main", no method name gives "app.dll", and neither
        /// gives an empty string and false.
        /// </summary>
        public bool GetFrameNameFromInstructionPointer(ulong instructionPointer, bool isManaged,
            out string frameName, out bool isNativeImage)
        {
            string moduleName;
            if (!GetModuleNameFromAddress(targetProcess, instructionPointer, out moduleName))
            {
                moduleName = null;
            }

            isNativeImage = SystemUtils.IsNativeImageModule(moduleName);
            string methodName = null;
            if ((isManaged || isNativeImage) && dacLibrary != null)
            {
                dacLibrary.DataProcess.GetRuntimeNameByAddress(instructionPointer, out methodName);
            }
            if (string.IsNullOrEmpty(methodName) &&
                GetSymbolFromAddress(targetProcess, instructionPointer, out var symbol))
            {
                // The name comes from a fixed-size char array, so trailing null characters are
                // removed.
                methodName = new string(symbol.Name).Trim('\0');
            }

            frameName = $"{moduleName}!{methodName}".Trim('!');
            return !string.IsNullOrWhiteSpace(frameName);
        }

        /// <summary>
        /// Without a DAC library both outputs are 0 and the result is false.
        /// </summary>
        public bool GetManagedCodeDataByInstructionPointer(ulong instructionPointer, out uint methodToken, out uint ilOffset)
        {
            if (dacLibrary == null)
            {
                methodToken = 0;
                ilOffset = 0;
                return false;
            }
            return dacLibrary.DataProcess.GetManagedCodeDataByAddress(instructionPointer, out methodToken, out ilOffset);
        }

        /// <summary>
        /// DbgHelp supplies the base of the module holding the address, or 0 for none, which is
        /// then looked up among known modules. A miss returns an empty ModuleInfo, not null.
        /// </summary>
        public bool GetModuleFromInstructionPointer(ulong instructionPointer, out IModuleInfo moduleInfo)
        {
            var baseAddress = (long)DbgHelp.SymGetModuleBase64(targetProcess.Handle, instructionPointer);
            if (baseAddress > 0 && modulesByBaseAddress.TryGetValue(baseAddress, out moduleInfo))
            {
                return true;
            }
            moduleInfo = new ModuleInfo();
            return false;
        }

        /// <summary>
        /// Case-insensitive prefix match of the frame name against each module's file name with and
        /// without extension, so "KERNEL32!CreateFileW" matches kernel32.dll through "kernel32".
        /// The first match in the dictionary's enumeration wins; a miss yields an empty ModuleInfo.
        /// </summary>
        public bool GetModuleFromFrameName(string frameName, out IModuleInfo moduleInfo)
        {
            moduleInfo = new ModuleInfo();
            if (string.IsNullOrWhiteSpace(frameName))
            {
                return false;
            }
            frameName = frameName.ToLowerInvariant();
            foreach (var mi in modulesByBaseAddress.Values)
            {
                if (!string.IsNullOrEmpty(mi.LoadPath))
                {
                    var shortName = Path.GetFileName(mi.LoadPath).ToLowerInvariant();
                    var shortNameWithoutExt = Path.GetFileNameWithoutExtension(shortName).ToLowerInvariant();
                    if (frameName.StartsWith(shortName) || frameName.StartsWith(shortNameWithoutExt))
                    {
                        moduleInfo = mi;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the structure to unmanaged memory for the native call and back only on success;
        /// the buffer is freed in every case. MaxNameLength tells DbgHelp how many name characters
        /// the structure can take.
        /// </summary>
        private bool GetSymbolFromAddress(Process process, ulong address, out IMAGEHLP_SYMBOL64 symbol64)
        {
            bool ret = false;

            symbol64 = new IMAGEHLP_SYMBOL64()
            {
                SizeOfStruct = (uint)Marshal.SizeOf(new IMAGEHLP_SYMBOL64()),
                MaxNameLength = 128
            };
            var symbolPtr = Marshal.AllocHGlobal(Marshal.SizeOf<IMAGEHLP_SYMBOL64>(symbol64));
            try
            {
                Marshal.StructureToPtr(symbol64, symbolPtr, false);
                ulong displacement = 0;
                ret = DbgHelp.SymGetSymFromAddr64(process.Handle, address, displacement, symbolPtr);
                if (ret)
                {
                    symbol64 = Marshal.PtrToStructure<IMAGEHLP_SYMBOL64>(symbolPtr);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(symbolPtr);
            }
            return ret;
        }

        /// <summary>
        /// GetMappedFileNameW gives the path of the file mapped at the address, and only its file
        /// name is kept. The buffer holds 512 characters; a 0 result means failure and leaves
        /// moduleName null.
        /// </summary>
        private bool GetModuleNameFromAddress(Process process, ulong address, out string moduleName)
        {
            moduleName = null;
            var sb = new StringBuilder(256 * 2);
            IntPtr addressPtr = new IntPtr((long)address);
            var result = Psapi.GetMappedFileNameW(process.Handle, addressPtr, sb, (uint)sb.Capacity);
            var success = result != 0;
            if (success)
            {
                moduleName = Path.GetFileName(sb.ToString());
            }
            return success;
        }

        /// <summary>
        /// Each branch only reads the callback data into locals; returning false reports every
        /// event as not handled.
        /// </summary>
        private bool SymbolRegisteredCallback(IntPtr hProcess, uint actionCode, IntPtr callbackData, IntPtr userContext)
        {
            switch (actionCode)
            {
                case DbgHelp.CBA_DEBUG_INFO:
                    {
                        var str = Marshal.PtrToStringUni(callbackData);
                        str?.Trim();
                        break;
                    }

                case DbgHelp.CBA_DEFERRED_SYMBOL_LOAD_START:
                    {
                        var load = Marshal.PtrToStructure<IMAGEHLP_DEFERRED_SYMBOL_LOAD>(callbackData);
                        var fileName = load.FileName.ByteArrayToUnicodeStr();
                        break;
                    }

                case DbgHelp.CBA_DEFERRED_SYMBOL_LOAD_COMPLETE:
                    {
                        var load = Marshal.PtrToStructure<IMAGEHLP_DEFERRED_SYMBOL_LOAD>(callbackData);
                        var fileName = load.FileName.ByteArrayToUnicodeStr();
                        break;
                    }

                case DbgHelp.CBA_DEFERRED_SYMBOL_LOAD_CANCEL:
                    {
                        var load = Marshal.PtrToStructure<IMAGEHLP_DEFERRED_SYMBOL_LOAD>(callbackData);
                        var fileName = load.FileName.ByteArrayToUnicodeStr();
                        break;
                    }

                case DbgHelp.CBA_EVENT:
                    {
                        var ev = Marshal.PtrToStructure<IMAGEHLP_CBA_EVENT>(callbackData);
                        var str = Marshal.PtrToStringUni(ev.Desc);
                        str?.Trim();
                        break;
                    }

                case DbgHelp.CBA_READ_MEMORY:
                    {
                        var io = Marshal.PtrToStructure<IMAGEHLP_CBA_READ_MEMORY>(callbackData);
                        int bytesRead = Marshal.ReadInt32(io.BytesReadPtr);
                        break;
                    }

                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Runs whether or not disposing is true; DeInitSymbols does nothing when Prepare never set
        /// a process.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DeInitSymbols();
        }
    }
}
