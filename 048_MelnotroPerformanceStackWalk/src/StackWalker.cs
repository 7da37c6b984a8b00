/*
 * Captures the call stack of one thread in another x64 process, including frames in code that is
 * described only by the target's dynamic function tables. GetThreadCallstack opens the thread and,
 * when no context is supplied, suspends it and reads its registers. It then calls DbgHelp
 * StackWalk64 repeatedly, resumes the thread, and can resolve frame names, modules, method tokens
 * and IL offsets through DebugSymbolsResolver. During the walk StackWalk64 calls back into
 * SymFunctionTableAccess64Callback and SymGetModuleBase64Callback. When DbgHelp has no unwind data
 * for an address, those callbacks read the target's dynamic function table list, load each table's
 * out-of-process callback DLL to get its runtime function entries, and record the address as
 * managed. The caches, the managed-address set and the unmanaged entry buffer are instance state
 * shared by one walk, so every capture runs under a single lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Melnotro.Performance.StackWalk.ComInterop;
using Melnotro.Performance.WinAPI;
using ThreadAccess = Melnotro.Performance.WinAPI.ThreadAccess;

namespace Melnotro.Performance.StackWalk
{
    public sealed class StackWalker : IStackWalker
    {
        private const bool UseCaching = true;
        /// <summary>
        /// Upper bound on frames per walk: the loop stops at 500 frames even if StackWalk64 still
        /// reports a nonzero return address.
        /// </summary>
        private const int MaxFrameCount = 500;

        public IStackWalkerOptions Options { get; } = new StackWalkerOptions();
        
        private readonly DebugHelper debugHelper = new DebugHelper();
        private readonly DebugSymbolsResolver debugSymbolsResolver;
        /// <summary>
        /// Program counters for which the function-table callback supplied an entry from a dynamic
        /// function table during the current walk. It is cleared at the start of every walk and
        /// used to flag frames as managed.
        /// </summary>
        private readonly HashSet<ulong> managedInstructionPointers = new HashSet<ulong>();
        /// <summary>
        /// Runtime function entries returned by a table's callback DLL, keyed by the remote address
        /// of that table. The entries outlive a single walk and are dropped only when a lookup miss
        /// forces a cache reset.
        /// </summary>
        private readonly Dictionary<IntPtr, RuntimeFunctionEntry[]> runtimeFunctionEntryCache = new Dictionary<IntPtr, RuntimeFunctionEntry[]>();
        /// <summary>
        /// Snapshot of the target's whole dynamic function table list. Once it is non-empty,
        /// lookups search only this list and do not reread remote memory.
        /// </summary>
        private readonly List<DynamicFunctionTable> functionTableCache = new List<DynamicFunctionTable>();
        private readonly object callstackCaptureLock = new object();
        private readonly Process targetProcess;
        /// <summary>
        /// Unmanaged buffer that holds one IMAGE_RUNTIME_FUNCTION_ENTRY. It is allocated and freed
        /// by GatherCallstackForThread, overwritten on every callback hit and handed to DbgHelp, so
        /// it is valid only while a walk is running.
        /// </summary>
        private IntPtr lastRuntimeFunctionEntry;
        /// <summary>
        /// Allows at most one cache flush per walk, so repeated misses do not rescan the remote
        /// list for every frame.
        /// </summary>
        private bool cacheWasReset;

        /// <summary>
        /// Rejects every processor type except Amd64 before touching the process. The symbol
        /// resolver is created here but prepared again on every capture.
        /// </summary>
        public StackWalker(int processId)
        {
            ProcessorType processor = SystemUtils.GetProcessorType();
            if (processor != ProcessorType.Amd64)
            {
                throw new PlatformNotSupportedException($"Not supported processor type {processor}. Only x64 is supported by now.");
            }

            targetProcess = Process.GetProcessById(processId);
            if (targetProcess == null)
            {
                throw new Exception($"Process {processId} is not running");
            }

            debugSymbolsResolver = new DebugSymbolsResolver();
         }

        public string DebugPrint() => debugHelper.ToString();

        /// <summary>
        /// A zero context means the thread is suspended and its live registers are read.
        /// </summary>
        public ICallstack GetThreadCallstack(int threadId) => GetThreadCallstack(threadId, IntPtr.Zero);

        /// <summary>
        /// The lock is required because the caches, the managed-address set and the entry buffer
        /// are shared by every walk on this instance.
        /// </summary>
        public ICallstack GetThreadCallstack(int threadId, IntPtr context)
        {
            lock (callstackCaptureLock)
            {
                return GetThreadCallstackLocked(threadId, context);
            }
        }

        /// <summary>
        /// Two capture modes. With a zero context the thread is suspended and read live, which is
        /// refused for the calling thread and for any thread of this process. With a supplied
        /// context the thread is never suspended and the given registers are walked.
        /// </summary>
        private ICallstack GetThreadCallstackLocked(int threadId, IntPtr context)
        {
            // Clears earlier timings so DebugPrint reports only the latest capture.
            debugHelper.Clear();
            SystemUtils.CheckProcess(targetProcess);
            if (context == IntPtr.Zero && SystemUtils.GetCurrentThreadOsId() == threadId)
            {
                throw new Exception("It's not possible to get a valid context for current thread.");
            }

            bool shouldSuspendThread = context == IntPtr.Zero;
            if (shouldSuspendThread && targetProcess.Id == Process.GetCurrentProcess().Id)
            {
                throw new Exception("Suspending thread in the current process can lead to deadlocks.");
            }

            StartMeasureTime("PrepareSymbolResolver");
            // Prepared on every capture, so a changed DebugSymbolsPath takes effect on the next
            // call.
            debugSymbolsResolver.Prepare(targetProcess, Options.DebugSymbolsPath);
            EndMeasureTime("PrepareSymbolResolver");

            ICallstack callstack = null;
            bool wasSuspended = false;
            IntPtr threadHandle = Kernel32.OpenThread(ThreadAccess.SUSPEND_RESUME | ThreadAccess.GET_CONTEXT, false, (uint) threadId);
            if (threadHandle == IntPtr.Zero)
            {
                throw new Exception($"OpenThread has failed with error {Kernel32.GetLastError()}");
            }
            try
            {
                // wasSuspended is set only after SuspendThread is called, so the finally block
                // resumes only a thread that this call suspended.
                if (shouldSuspendThread)
                {
                    StartMeasureTime("ThreadSuspendTime");
                    Kernel32.SuspendThread(threadHandle);
                    wasSuspended = true;
                }

                callstack = GatherCallstackForThread(targetProcess, threadId, threadHandle, context);
            }
            finally
            {
                // Runs even when the walk throws, so the thread is not left suspended and the
                // handle is always closed.
                if (wasSuspended)
                {
                    Kernel32.ResumeThread(threadHandle);
                    EndMeasureTime("ThreadSuspendTime");
                }

                Kernel32.CloseHandle(threadHandle);
            }

            // Symbols are resolved after the thread has been resumed, so the target stays
            // suspended only for the stack walk itself.
            if (Options.CollectDebugSymbols)
            {
                CollectDebugSymbols(callstack);
            }

            return callstack;
        }

        /// <summary>
        /// For each frame, the resolver may rename the frame and mark it managed. The module is
        /// looked up first by address and then by frame name, so naming must come first. Managed
        /// frames, including those just promoted, get a method token and IL offset. Modules are
        /// collected in a set and the callstack's module list is rebuilt without duplicates.
        /// </summary>
        private void CollectDebugSymbols(ICallstack callstack)
        {
            if (callstack == null)
            {
                return;
            }
            StartMeasureTime("SymbolFromAddress");
            var moduleInfosSet = new HashSet<IModuleInfo>();
            callstack.ClearModuleInfos();
            for (var i = 0; i < callstack.Frames.Count; ++i)
            {
                ICallstackFrame frame = callstack.Frames[i];
                if (debugSymbolsResolver.GetFrameNameFromInstructionPointer((ulong)frame.InstructionPointer, frame.IsManaged, out string frameName, out bool isManagedMethod))
                {
                    frame.Name = frameName;
                    if (isManagedMethod)
                    {
                        // Set before the IsManaged check below, so a frame recognised as managed
                        // only by its name still gets its token and IL offset.
                        frame.IsManaged = true;
                    }
                }

                bool foundModuleInfo;
                foundModuleInfo = debugSymbolsResolver.GetModuleFromInstructionPointer((ulong)frame.InstructionPointer, out var moduleInfo);
                if (!foundModuleInfo)
                {
                    foundModuleInfo = debugSymbolsResolver.GetModuleFromFrameName(frame.Name, out moduleInfo);
                }

                if (frame.IsManaged)
                {
                    if (debugSymbolsResolver.GetManagedCodeDataByInstructionPointer((ulong)frame.InstructionPointer, out uint methodToken, out uint ilOffset))
                    {
                        frame.MethodToken = methodToken;
                        frame.ILOffset = ilOffset;
                    }
                }

                if (foundModuleInfo)
                {
                    moduleInfosSet.Add(moduleInfo);
                    frame.ModuleInfo = moduleInfo;
                }
            }

            foreach (IModuleInfo moduleInfo in moduleInfosSet)
            {
                callstack.Modules.Add(moduleInfo);
            }

            EndMeasureTime("SymbolFromAddress");
        }

        /// <summary>
        /// Both timing helpers do nothing unless CollectInternalDebugInfo is on. Start and End
        /// calls are paired by operation name.
        /// </summary>
        private void StartMeasureTime(string operationName)
        {
            if (!Options.CollectInternalDebugInfo)
            {
                return;
            }

            debugHelper.StartMeasureTime(operationName);
        }

        private void EndMeasureTime(string operationName)
        {
            if (!Options.CollectInternalDebugInfo)
            {
                return;
            }

            debugHelper.EndMeasureTime(operationName);
        }

        /// <summary>
        /// Runs with the thread already stopped, or with a caller-supplied context. Resets the
        /// per-walk state, allocates the entry buffer that the callback fills, and walks frames
        /// until the stack ends, StackWalk64 fails or MaxFrameCount is reached.
        /// </summary>
        private ICallstack GatherCallstackForThread(Process threadProcess, int threadId, IntPtr threadHandle, IntPtr context)
        {
            var callstack = new Callstack(threadId, Utils.GetCurrentTimestamp());
            StartMeasureTime(nameof(DbgHelp.StackWalk64));
            cacheWasReset = false;
            managedInstructionPointers.Clear();
            lastRuntimeFunctionEntry = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IMAGE_RUNTIME_FUNCTION_ENTRY)));
            IntPtr threadContextPointer = IntPtr.Zero;
            IntPtr stackFramePointer = IntPtr.Zero;
            try
            {
                bool shouldUseThreadContext = context == IntPtr.Zero;
                AMD64_CONTEXT threadContext;
                if (shouldUseThreadContext)
                {
                    threadContext = new AMD64_CONTEXT
                    {
                        ContextFlags = 0x10001F  // Defined as CONTEXT_AMD64 (0x00100000L) | CONTEXT_CONTROL | CONTEXT_INTEGER | CONTEXT_SEGMENTS | CONTEXT_FLOATING_POINT | CONTEXT_DEBUG_REGISTERS see https://docs.microsoft.com/en-us/windows/win32/api/winnt/ns-winnt-context
                    };
                }
                else
                {
                    // A supplied context is copied into a buffer owned here, so StackWalk64
                    // updates this copy and never the caller's memory.
                    threadContext = Marshal.PtrToStructure<AMD64_CONTEXT>(context);
                }
                threadContextPointer = Marshal.AllocHGlobal(Marshal.SizeOf(threadContext));
                Marshal.StructureToPtr(threadContext, threadContextPointer, false);

                if (shouldUseThreadContext)
                {
                    // GetThreadContext fills the buffer according to ContextFlags. The result is
                    // read back because Rip and Rsp seed the first frame.
                    if (!Kernel32.GetThreadContext(threadHandle, threadContextPointer))
                    {
                        throw new Exception($"GetThreadContext has failed with error {Kernel32.GetLastError()}.");
                    }
                    threadContext = Marshal.PtrToStructure<AMD64_CONTEXT>(threadContextPointer);
                }

                // The first frame starts at Rip, and both the frame and the stack address start at
                // Rsp.
                STACKFRAME64 stackFrame = InitStackFrame64(AddressMode.AddrModeFlat, threadContext.Rip, threadContext.Rsp, threadContext.Rsp);
                stackFramePointer = Marshal.AllocHGlobal(Marshal.SizeOf(stackFrame));
                Marshal.StructureToPtr(stackFrame, stackFramePointer, false);
                do
                {
                    // StackWalk64 updates the frame and the context buffers in place on each call,
                    // so the next iteration continues from where this one left off.
                    bool stackWalkResult = DbgHelp.StackWalk64(
                        (uint) MachineType.IMAGE_FILE_MACHINE_AMD64, threadProcess.Handle,
                        threadHandle,
                        stackFramePointer,
                        threadContextPointer,
                        null, SymFunctionTableAccess64Callback, SymGetModuleBase64Callback, null);
                    if (!stackWalkResult)
                    {
                        break;
                    }

                    stackFrame = Marshal.PtrToStructure<STACKFRAME64>(stackFramePointer);
                    // A frame counts as managed only if the function-table callback supplied an
                    // entry for this exact PC during the walk.
                    bool isManaged = managedInstructionPointers.Contains(stackFrame.AddrPC.Offset);
                    ICallstackFrame callstackFrame = GetFromStackFrame64(stackFrame, isManaged);
                    callstack.Frames.Add(callstackFrame);
                } while (stackFrame.AddrReturn.Offset != 0 && callstack.Frames.Count < MaxFrameCount);

                return callstack;
            }
            finally
            {
                // Freeing IntPtr.Zero does nothing, so this cleanup is correct even when an
                // allocation above was never reached.
                Marshal.FreeHGlobal(stackFramePointer);
                Marshal.FreeHGlobal(threadContextPointer);
                Marshal.FreeHGlobal(lastRuntimeFunctionEntry);
                EndMeasureTime(nameof(DbgHelp.StackWalk64));
            }
        }

        /// <summary>
        /// AddrReturn.Offset stays zero here. StackWalk64 fills it, and the loop condition relies
        /// on it.
        /// </summary>
        private STACKFRAME64 InitStackFrame64(AddressMode addrMode, ulong offsetPC, ulong offsetFrame, ulong offsetStack)
        {
            var stackFrame64 = new STACKFRAME64();
            stackFrame64.AddrPC.Mode = addrMode;
            stackFrame64.AddrPC.Offset = offsetPC;
            stackFrame64.AddrReturn.Mode = addrMode;
            stackFrame64.AddrFrame.Mode = addrMode;
            stackFrame64.AddrFrame.Offset = offsetFrame;
            stackFrame64.AddrStack.Mode = addrMode;
            stackFrame64.AddrStack.Offset = offsetStack;
            return stackFrame64;
        }

        /// <summary>
        /// Only the PC and the managed flag are kept. Name, module, token and IL offset are added
        /// later by CollectDebugSymbols.
        /// </summary>
        private ICallstackFrame GetFromStackFrame64(STACKFRAME64 stackFrame64, bool isManaged)
        {
            return new CallstackFrame((long) stackFrame64.AddrPC.Offset, isManaged);
        }
#region compatibility_delegates

        /// <summary>
        /// DbgHelp's own function table lookup is tried first. Dynamic function tables are searched
        /// only when it fails and CollectManagedFrames is on. On a miss, both caches are flushed
        /// once per walk and the lookup is retried, so tables added after the snapshot can still be
        /// found.
        /// </summary>
        private IntPtr SymFunctionTableAccess64Callback(IntPtr hProcess, UInt64 address)
        {
            StartMeasureTime(nameof(SymFunctionTableAccess64Callback));
            try
            {
                IntPtr result = DbgHelp.SymFunctionTableAccess64(hProcess, address);
                if (result != IntPtr.Zero)
                {
                    return result;
                }

                if (!Options.CollectManagedFrames)
                {
                    return IntPtr.Zero;
                }

                bool functionEntryFound = AccessOutOfProcessFunctionEntry(hProcess, address, out RuntimeFunctionEntry functionEntry);
                if (!functionEntryFound && !cacheWasReset)
                {
                    functionTableCache.Clear();
                    runtimeFunctionEntryCache.Clear();
                    cacheWasReset = true;
                    functionEntryFound = AccessOutOfProcessFunctionEntry(hProcess, address, out functionEntry);
                }

                if (!functionEntryFound)
                {
                    return IntPtr.Zero;
                }
                // Recording the address here is what later marks the frame with this PC as
                // managed.
                managedInstructionPointers.Add(address);

                // The entry is returned through the shared buffer, so each hit overwrites the
                // previous entry. DbgHelp must use it before the next callback.
                byte[] bytes = new IMAGE_RUNTIME_FUNCTION_ENTRY
                {
                    BeginAddress = functionEntry.BeginAddress,
                    EndAddress = functionEntry.EndAddress,
                    UnwindInfoAddress = functionEntry.UnwindInfoAddress
                }.AsByteArray();
                Marshal.Copy(bytes, 0, lastRuntimeFunctionEntry, bytes.Length);

                return lastRuntimeFunctionEntry;
            }
            finally
            {
                EndMeasureTime(nameof(SymFunctionTableAccess64Callback));
            }
        }

        /// <summary>
        /// For an address inside a dynamic function table, this returns the table's BaseAddress.
        /// The entry offsets returned by the other callback are relative to that base, so both
        /// callbacks must agree on it.
        /// </summary>
        private UInt64 SymGetModuleBase64Callback(IntPtr hProcess, UInt64 address)
        {
            StartMeasureTime(nameof(SymGetModuleBase64Callback));
            try
            {
                return Options.CollectManagedFrames && LookupDynamicFunctionTable(hProcess, address, out DynamicFunctionTable functionTableInfo)
                    ? functionTableInfo.FunctionTable.BaseAddress
                    : DbgHelp.SymGetModuleBase64(hProcess, address);
            }
            finally
            {
                EndMeasureTime(nameof(SymGetModuleBase64Callback));
            }
        }

#endregion compatibility_delegates

        /// <summary>
        /// Finds the table whose range holds the address, gets that table's entries through its
        /// callback DLL, and searches them with the address made relative to BaseAddress. Example:
        /// base 0x10000 and address 0x11234 give 0x1234, which matches an entry with BeginAddress
        /// 0x1200 and EndAddress 0x1300. Only RF_CALLBACK tables are handled; any other type is
        /// logged and returns false.
        /// </summary>
        private bool AccessOutOfProcessFunctionEntry(IntPtr hProcess, ulong address, out RuntimeFunctionEntry functionEntry)
        {
            StartMeasureTime(nameof(AccessOutOfProcessFunctionEntry));
            try
            {
                functionEntry = default;

                if (!LookupDynamicFunctionTable(hProcess, address, out DynamicFunctionTable functionTable))
                {
                    return false;
                }

                if (functionTable.FunctionTable.Type == FUNCTION_TABLE_TYPE.RF_CALLBACK)
                {
                    var functionList = default(RuntimeFunctionEntry[]);
                    if (!AccessCallbackFunctionTable(hProcess, functionTable.FunctionTableAddr, functionTable.OutOfProcessCallbackDllName, out functionList))
                    {
                        return false;
                    }

                    if (!LookupFunctionEntry(functionList, address - functionTable.FunctionTable.BaseAddress, out functionEntry))
                    {
                        return false;
                    }
                }
                else
                {
                    Logger.Error($"Unsupported function table type: {functionTable.FunctionTable.Type}");
                    return false;
                }

                return true;
            }
            finally
            {
                EndMeasureTime(nameof(AccessOutOfProcessFunctionEntry));
            }
        }

        /// <summary>
        /// Linear scan over half-open ranges [MinimumAddress, MaximumAddress). On a miss the out
        /// value is reset to default.
        /// </summary>
        private bool FindFunctionTableInCache(ulong address, out DynamicFunctionTable functionTable)
        {
            for (var i = 0; i < functionTableCache.Count; ++i)
            {
                var entry = functionTableCache[i];
                functionTable = entry;
                if (address >= entry.FunctionTable.MinimumAddress && address < entry.FunctionTable.MaximumAddress)
                {
                    return true;
                }
            }

            functionTable = default;
            return false;
        }

        /// <summary>
        /// Reads the remote list only while the cache is empty. After that, a cache miss returns
        /// false at once until SymFunctionTableAccess64Callback flushes the cache. A full read
        /// caches every table and reports the first one whose range holds the address.
        /// </summary>
        private bool LookupDynamicFunctionTable(IntPtr hProcess, ulong address, out DynamicFunctionTable functionTableInfo)
        {
            StartMeasureTime(nameof(LookupDynamicFunctionTable));
            try
            {
                if (FindFunctionTableInCache(address, out functionTableInfo))
                {
                    return true;
                }
                functionTableInfo = default;
                if (functionTableCache.Count > 0)
                {
                    return false;
                }

                // The following code assumes the ntdll.dll is loaded at the same address in current and remote processes.
                // It works fine for x64.

                var foundFunctionTable = false;
                IntPtr functionTableListHead = NtDll.RtlGetFunctionTableListHead();

                // Walk the linkage list until we find the desired listEntryAddr.
                int tableIndex = 0;
                StartMeasureTime(nameof(LookupDynamicFunctionTable) + "_Core");
                IntPtr listEntryPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LIST_ENTRY)));
                IntPtr functionTablePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DYNAMIC_FUNCTION_TABLE)));
                // Holds the callback DLL name, read as UTF-16. If that read fails, the name stays
                // null for that table.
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

                    // Follows Flink pointers until the list returns to its head, stopping after
                    // 2048 tables if it never does.
                    for (var functionTableAddr = listEntry.Flink; functionTableAddr != functionTableListHead && tableIndex < 2048; tableIndex++)
                    {
                        status = NtDll.NtReadVirtualMemory(hProcess, functionTableAddr, functionTablePtr, (uint) Marshal.SizeOf(typeof(DYNAMIC_FUNCTION_TABLE)), ref bytesRead);
                        if (status != NtStatus.STATUS_SUCCESS)
                        {
                            // Tables read before a failed read remain in the cache, so later
                            // lookups search only that partial list.
                            return false;
                        }
                        var functionTable = default(DynamicFunctionTable);
                        functionTable.TableIndex = tableIndex;
                        functionTable.FunctionTableAddr = functionTableAddr;
                        functionTable.FunctionTable = Marshal.PtrToStructure<DYNAMIC_FUNCTION_TABLE>(functionTablePtr);
                        status = NtDll.NtReadVirtualMemory(hProcess, functionTable.FunctionTable.OutOfProcessCallbackDll, dllBufferPtr, 512, ref bytesRead);
                        if (status == NtStatus.STATUS_SUCCESS)
                        {
                            functionTable.OutOfProcessCallbackDllName = Marshal.PtrToStringUni(dllBufferPtr);
                        }
                    
                        // The scan continues after a match so the whole list is cached in one
                        // pass, and only the first matching table is reported.
                        if (!foundFunctionTable && address >= functionTable.FunctionTable.MinimumAddress && address < functionTable.FunctionTable.MaximumAddress)
                        {
                            // The entry we are searching for may actually be in another process's address space. 
                            // We cannot de-reference the entry.FunctionTable->Context value directly. Therefore,
                            // we return the linkage list entry address in the outOfProcessFunctionTable return
                            // parameter. The caller must call the FunctionTableAccessRoutine callback to retrieve
                            // the function table entry.
                
                            functionTableInfo = functionTable;
                
                            foundFunctionTable = true;
                        }
                        functionTableCache.Add(functionTable);

                        // The next link comes from the ListEntry inside the table just read from
                        // the target.
                        functionTableAddr = functionTable.FunctionTable.ListEntry.Flink;
                    }
                    return foundFunctionTable;
                }
                finally
                {
                    Marshal.FreeHGlobal(listEntryPtr);
                    Marshal.FreeHGlobal(functionTablePtr);
                    Marshal.FreeHGlobal(dllBufferPtr);
                    EndMeasureTime(nameof(LookupDynamicFunctionTable) + "_Core");
                }
            }
            finally
            {
                EndMeasureTime(nameof(LookupDynamicFunctionTable));
            }
        }

        /// <summary>
        /// Entries are cached per remote table address. On a miss, the table's callback DLL is
        /// loaded into this process and its exported OutOfProcessFunctionTableCallback is called
        /// with the target handle and table address. The returned entries are copied into a managed
        /// array before FreeLibrary runs. Failure or zero entries returns false and caches nothing,
        /// so the next miss tries again.
        /// </summary>
        private bool AccessCallbackFunctionTable(IntPtr hProcess, IntPtr functionTableAddr, string outOfProcessCallbackDllPath,
                                                out RuntimeFunctionEntry[] functionList)
        {
            StartMeasureTime(nameof(AccessCallbackFunctionTable));
            try
            {
                if (runtimeFunctionEntryCache.TryGetValue(functionTableAddr, out functionList))
                {
                    return true;
                }
                functionList = null;
                IntPtr moduleHandle = Kernel32.LoadLibrary(outOfProcessCallbackDllPath);
                if (moduleHandle == IntPtr.Zero)
                {
                    return false;
                }
                try
                {
                    IntPtr procAddress = Kernel32.GetProcAddress(moduleHandle, "OutOfProcessFunctionTableCallback");
                    if (procAddress == IntPtr.Zero)
                    {
                        return false;
                    }

                    var callback = Marshal.GetDelegateForFunctionPointer<NtDll.OutOfProcessFunctionTableCallbackDelegate>(procAddress);
                    NtStatus status;
                    uint entryCount;
                    IntPtr functionEntries;

                    StartMeasureTime(nameof(AccessCallbackFunctionTable) + "_Core");
                    status = callback(hProcess, functionTableAddr, out entryCount, out functionEntries);
                    EndMeasureTime(nameof(AccessCallbackFunctionTable) + "_Core");

                    // Zero entries counts as failure, so an empty array is never cached.
                    if (status != NtStatus.STATUS_SUCCESS || entryCount == 0)
                    {
                        return false;
                    }

                    functionList = new RuntimeFunctionEntry[entryCount];

                    int functionEntrySize = Marshal.SizeOf(typeof(IMAGE_RUNTIME_FUNCTION_ENTRY));
                    for (var functionIndex = 0; functionIndex < entryCount; ++functionIndex)
                    {
                        var rfEntry = Marshal.PtrToStructure<IMAGE_RUNTIME_FUNCTION_ENTRY>(functionEntries);
                        functionList[functionIndex] = new RuntimeFunctionEntry
                        {
                            FunctionIndex = functionIndex,
                            BeginAddress = rfEntry.BeginAddress,
                            EndAddress = rfEntry.EndAddress,
                            UnwindInfoAddress = rfEntry.UnwindInfoAddress
                        };
                        // Moves to the next entry by the marshalled struct size, treating the
                        // returned entries as one contiguous array.
                        functionEntries += functionEntrySize;
                    }
                }
                finally
                {
                    Kernel32.FreeLibrary(moduleHandle);
                }

                runtimeFunctionEntryCache[functionTableAddr] = functionList;
                return true;
            }
            finally
            {
                EndMeasureTime(nameof(AccessCallbackFunctionTable));
            }
        }

        /// <summary>
        /// Linear scan over half-open ranges [BeginAddress, EndAddress) using an address relative
        /// to the table base. On a miss the out value holds the last entry scanned, or default for
        /// an empty list, and callers use it only when the method returns true.
        /// </summary>
        private bool LookupFunctionEntry(RuntimeFunctionEntry[] functionList, ulong relativeInstructionPointer,
                                        out RuntimeFunctionEntry functionEntry)
        {
            StartMeasureTime(nameof(LookupFunctionEntry));
            try
            {
                functionEntry = default;
                for (var index = 0; index < functionList.Length; ++index)
                {
                    functionEntry = functionList[index];
                    if (relativeInstructionPointer >= functionList[index].BeginAddress && relativeInstructionPointer < functionList[index].EndAddress)
                    {
                        return true;
                    }
                }

                return false;
            }
            finally
            {
                EndMeasureTime(nameof(LookupFunctionEntry));
            }
        }

        /// <summary>
        /// Copy of one remote table header together with its remote address, which serves both as
        /// the callback argument and as the cache key, and its callback DLL name. TableIndex is the
        /// table's position in the list.
        /// </summary>
        private struct DynamicFunctionTable
        {
            public int TableIndex;
            public DYNAMIC_FUNCTION_TABLE FunctionTable;
            public IntPtr FunctionTableAddr;
            public string OutOfProcessCallbackDllName;
        }

        /// <summary>
        /// BeginAddress and EndAddress are relative to the owning table's BaseAddress.
        /// FunctionIndex is the entry's position in the array returned by the callback.
        /// </summary>
        private struct RuntimeFunctionEntry
        {
            public int FunctionIndex;
            public uint BeginAddress;
            public uint EndAddress;
            public uint UnwindInfoAddress;
        }
    }
}
