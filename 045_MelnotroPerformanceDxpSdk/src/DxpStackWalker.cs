using Melnotro.Performance.ExportImport;
using Melnotro.Performance.StackWalk;
using RT_ExceptionHandlingInterfaces;
using System.Diagnostics;

namespace Melnotro.Performance.DxpSdk
{
    /// <summary>This class implements <see cref="RT_ExceptionHandlingInterfaces.IStackWalker" /> interface and just wraps up the task of Melnotro.Performance.StackWalk.StackWalker class object.
    /// Unlike Melnotro.Performance.StackWalk.StackWalker, this implementation collects only debug symbols, excluding internal RTL and VCL symbols, for performance saving.
    /// </summary>
    internal sealed class DxpStackWalker : RT_ExceptionHandlingInterfaces.IStackWalker
    {
        private readonly Melnotro.Performance.IStackWalker stackWalker;

        /// <summary>Constructs a new <see cref="DxpStackWalker" />.</summary>
        public DxpStackWalker()
        {
            // The walker is bound to the current process, so only threads of this process can be
            // walked.
            int processID = Process.GetCurrentProcess().Id;
            stackWalker = new Melnotro.Performance.StackWalk.StackWalker(processID);

            // Keeps debug symbols and managed frames but turns off internal debug info, so RTL and
            // VCL internals are left out of reports and collection stays cheaper.
            Melnotro.Performance.IStackWalkerOptions stackWalkerOptions = stackWalker.Options;
            stackWalkerOptions.CollectDebugSymbols = true;
            stackWalkerOptions.CollectManagedFrames = true;
            stackWalkerOptions.CollectInternalDebugInfo = false;
        }

        /// <summary>Gets the thread callstack returning result as text.</summary>
        /// <param name="argThreadID">The thread ID. -1 to collect callstack for current thread.</param>
        /// <param name="argContext">The thread context. 0 to obtain it manually.</param>
        /// <returns>Filled callstack in text format.</returns>
        public string GetThreadCallstack(int argThreadID, System.IntPtr argContext)
        {
            // This runs while an exception report is being built, so any failure gives an empty
            // string instead of a second exception.
            try
            {
                Melnotro.Performance.ICallstack callstack = stackWalker.GetThreadCallstack(argThreadID, argContext);

                // A null callstack is reported as an empty string, the same result as a failure.
                if (callstack == null)
                    return string.Empty;

                // The exporter works on a list, so the single callstack is wrapped in a one-item
                // list.
                Melnotro.Performance.ICallstackList callstackList = new Melnotro.Performance.StackWalk.CallstackList();
                callstackList.AddCallstack(callstack);

                Melnotro.Performance.ICallstackExporter callstackExporter = new ExceptionReportCallstackExporter();

                // No export options are passed, so the exporter's defaults set the text format.
                return callstackExporter.ExportToText(callstackList, null);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
