/*
 * Hooks process-wide exception events and passes unhandled exceptions to native functions exported
 * by the main module. The static constructor subscribes first-chance, AppDomain-unhandled and
 * Windows Forms thread exceptions. Creating an instance also subscribes the WPF dispatcher
 * handler, provided Application.Current exists at that moment. A first-chance exception normally
 * has its Source overwritten with a module name and call stack, taken from the native callstack
 * function when that succeeds and from managed frames otherwise. Unhandled exceptions go through
 * SendReport, which stores error info once and then asks the native side to handle the exception,
 * on the dispatcher thread when there is one.
 */
using System; 
using System.Diagnostics; 
using System.Runtime.ExceptionServices; 
using System.Runtime.InteropServices; 
using System.Threading; 
using System.Windows.Forms; 
using System.Windows.Threading; 
using Melnotro.CrashReport.Imports; 
 
namespace Melnotro.CrashReport 
{ 
    public class CrashReporter 
    { 
        /// <summary>
        /// Mirrors the two-pointer record that Marshal.GetExceptionPointers points to; only
        /// ContextRecord is read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct ExceptionPointers
        {
            public IntPtr ExceptionRecord;
            public IntPtr ContextRecord;
        }

        public static DateTime StartedAt 
        { 
            get; 
            private set; 
        } 
 
        /// <summary>
        /// Per-thread re-entry guard: code run by the first-chance handler may throw, which raises
        /// FirstChanceException again on the same thread. Being thread-static, it never blocks
        /// exceptions on other threads.
        /// </summary>
        [ThreadStatic] 
        private static bool processingException;

        private static bool dispatcherUnhandledExceptionInitialized;

        // Описатели событий возникают в порядке их регистрации 
        static CrashReporter() 
        { 
            StartedAt = DateTime.Now;
            AppDomain.CurrentDomain.FirstChanceException += ProcessFirstChanceException; 
            AppDomain.CurrentDomain.UnhandledException += ProcessUnhandledException; 
            Application.ThreadException += ProcessThreadException; 
        }

        /// <summary>
        /// The WPF handler can only be attached once an application object exists. An instance made
        /// earlier attaches nothing, and a later instance can still attach it.
        /// </summary>
        public CrashReporter()
        {
            if (!dispatcherUnhandledExceptionInitialized && System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.DispatcherUnhandledException += ProcessDispatcherUnhandledException;
                dispatcherUnhandledExceptionInitialized = true;
            }
        }

        /// <summary>
        /// Null input is ignored. The full report is built and stored only while the native side
        /// holds no error info, so an earlier stored report is kept; the handle call runs every
        /// time. Exceptions during reporting are swallowed so nothing is thrown back into the event
        /// handlers.
        /// </summary>
        public static void SendReport(Exception e)
        {
            if (e == null)
            {
                return;
            }

            try
            {
                var message = ReportHelper.GetExceptionMessage(e);
                if (!DxpExe.ClientApiIsErrorInfoSet())
                {
                    var report = ReportBuilder.GetReportText(e);
                    Run(() => DxpExe.ClientApiSetErrorInfo(message, report, IntPtr.Zero));
                }

                Run(() => DxpExe.ClientApiHandleException(message));
            }
            catch
            {

            }
        }

        /// <summary>
        /// When the caller is on another thread, Invoke runs the action on the WPF dispatcher
        /// thread and blocks until it completes. Without a WPF application, or when already on that
        /// thread, the action runs inline.
        /// </summary>
        private static void Run(Action action)
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                action();
                return;
            }

            dispatcher.Invoke(action);
        }

        /// <summary>
        /// Source receives the module name, then the exception's own frames, then the current stack
        /// above this class's two handler frames, with file and line info. On failure Source is
        /// left unchanged.
        /// </summary>
        private static void ProcessFirstChanceExceptionFallback(object sender, FirstChanceExceptionEventArgs e)
        {
            try
            {
                var exception = e.Exception;

                // StackTrace.Index 2 == вызов обработчика события
                var trace = new StackTrace(2, true);
                exception.Source = ReportBuilder.GetExtendedExceptionSource(exception, trace);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Tries the native callstack first and uses the managed fallback only when that attempt
        /// returned false or threw. The finally clears the guard even on the early return, so the
        /// next exception on this thread is processed.
        /// </summary>
        private static void ProcessFirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            if (processingException)
            {
                return;
            }
            processingException = true;
            var isNeedFallbackCallStackFilling = true;
            try
            {
                isNeedFallbackCallStackFilling = !TryFillAdvancedCallstack(e);
            }
            catch
            {

            }

            try
            {
                if (!isNeedFallbackCallStackFilling)
                {
                    return;
                }
                ProcessFirstChanceExceptionFallback(sender, e);
            }
            finally
            {
                processingException = false;
            }
        }

        /// <summary>
        /// Returns false on any early exit, so the caller falls back to the managed trace.
        /// </summary>
        private static bool TryFillAdvancedCallstack(FirstChanceExceptionEventArgs e)
        {
            if (!IsAdvancedCallstackAvailable())
            {
                return false;
            }

            var exception = e.Exception;

            // Reads the pointer record for the exception now in flight on this thread. Zero means
            // none is available, so the managed fallback runs.
            var exceptionPointers = Marshal.GetExceptionPointers();
            if (exceptionPointers == IntPtr.Zero)
            {
                return false;
            }

            var structure = Marshal.PtrToStructure(exceptionPointers, typeof(ExceptionPointers));
            if (!(structure is ExceptionPointers))
            {
                return false;
            }

            var exceptionPointersStructure = (ExceptionPointers)structure;
            if (exceptionPointersStructure.ContextRecord == IntPtr.Zero)
            {
                return false;
            }

            var threadId = AppDomain.GetCurrentThreadId(); 
            string callstack;

            if (!DxpExe.ClientApiTryGetThreadCallstack(threadId, exceptionPointersStructure.ContextRecord, out callstack))
            {
                return false;
            }

            // The native call receives the OS thread id, not the managed one. The heading is
            // "thread $" plus that id in lowercase hex, e.g. 6700 gives "thread $1a2c", followed
            // by CRLF and the native text.
            exception.Source = ReportBuilder.GetExtendedExceptionSource(exception, $"thread ${threadId:x}:\r\n{callstack}");
            return true;
        }

        private static bool IsAdvancedCallstackAvailable()
        {
            return DxpExe.ClientApiIsAdvancedCallstackAvailable();
        }

        private static void ProcessThreadException(object sender, ThreadExceptionEventArgs e) 
        { 
            SendReport(e.Exception); 
        } 
 
        /// <summary>
        /// ExceptionObject need not be an Exception; the cast then yields null and SendReport does
        /// nothing.
        /// </summary>
        private static void ProcessUnhandledException(object sender, UnhandledExceptionEventArgs e) 
        { 
            SendReport(e.ExceptionObject as Exception); 
        }

        /// <summary>
        /// Marking it handled stops WPF from rethrowing it, so the dispatcher keeps running after
        /// the report.
        /// </summary>
        private static void ProcessDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            SendReport(e.Exception);
            e.Handled = true;
        }

        [Conditional("DEBUG")]
        private static void WriteDebugMessage(string message)
        {

        }
    }
}
