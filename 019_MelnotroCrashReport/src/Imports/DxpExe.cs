/*
 * Binds once per process to functions exported by the main executable module and wraps each one in
 * a managed call. The static constructor looks up each export by name. A missing export leaves its
 * delegate null, and the matching wrapper then returns false, empty strings or a zero address
 * instead of failing. Callers can therefore run in a host without these exports; they simply get
 * no native reporting or callstacks.
 */
using System; 
using System.Diagnostics; 
using System.Runtime.InteropServices; 
 
namespace Melnotro.CrashReport.Imports 
{ 
    internal static class DxpExe 
    { 
        private static readonly ClientApiSetErrorInfoDelegate SetErrorInfoDelegate; 
        private static readonly ClientApiHandleExceptionDelegate HandleExceptionDelegate; 
        private static readonly ClientApiIsErrorInfoSetDelegate IsErrorInfoSet; 
        private static readonly ClientApiGetLastErrorInfoDelegate GetLastErrorInfo; 
        private static readonly ClientApiIsExternalErrorSetDelegate IsExternalErrorSet; 
        private static readonly ClientApiGetExternalErrorInfoDelegate GetExternalErrorInfo; 
        private static readonly ClientApiTryGetThreadCallstackDelegate TryGetThreadCallstack;
        private static readonly ClientApiIsAdvancedCallstackAvailableDelegate IsAdvancedCallstackAvailable;

        /// <summary>
        /// The main module's base address serves as the module handle for GetProcAddress. If
        /// MainModule is null, every delegate stays null for the life of the process, because
        /// readonly statics are assigned only here.
        /// </summary>
        static DxpExe()
        {
            var mainModule = Process.GetCurrentProcess().MainModule;
            if (mainModule == null)
            {
                return;
            }

            var baseAddress = mainModule.BaseAddress;
            SetErrorInfoDelegate = Kernel32Dll.GetProcedureDelegate<ClientApiSetErrorInfoDelegate>(baseAddress, "ClientAPI_SetErrorInfo");
            HandleExceptionDelegate = Kernel32Dll.GetProcedureDelegate<ClientApiHandleExceptionDelegate>(baseAddress, "ClientAPI_HandleException");
            IsErrorInfoSet = Kernel32Dll.GetProcedureDelegate<ClientApiIsErrorInfoSetDelegate>(baseAddress, "ClientAPI_IsErrorInfoSet");
            GetLastErrorInfo = Kernel32Dll.GetProcedureDelegate<ClientApiGetLastErrorInfoDelegate>(baseAddress, "ClientAPI_GetLastErrorInfo");
            IsExternalErrorSet = Kernel32Dll.GetProcedureDelegate<ClientApiIsExternalErrorSetDelegate>(baseAddress, "ClientAPI_IsExternalErrorSet");
            GetExternalErrorInfo = Kernel32Dll.GetProcedureDelegate<ClientApiGetExternalErrorInfoDelegate>(baseAddress, "ClientAPI_GetExternalErrorInfo");
            TryGetThreadCallstack = Kernel32Dll.GetProcedureDelegate<ClientApiTryGetThreadCallstackDelegate>(baseAddress, "ClientAPI_TryGetThreadCallstack");
            IsAdvancedCallstackAvailable = Kernel32Dll.GetProcedureDelegate<ClientApiIsAdvancedCallstackAvailableDelegate>(baseAddress, "ClientAPI_IsAdvancedCallstackAvailable");
        }

        /// <summary>
        /// Passes the message and report as BSTRs, plus an address; does nothing when the export is
        /// absent.
        /// </summary>
        public static void ClientApiSetErrorInfo(string errorMsg, string errorReport, IntPtr errorAddr)
        {
            SetErrorInfoDelegate?.Invoke(errorMsg, errorReport, errorAddr);
        }

        public static void ClientApiHandleException(string message)
        {
            HandleExceptionDelegate?.Invoke(message);
        }

        /// <summary>
        /// The native function answers through an out parameter, not a return value. An absent
        /// export counts as no error info set, so SendReport will build and store a report.
        /// </summary>
        public static bool ClientApiIsErrorInfoSet()
        {
            if (IsErrorInfoSet == null)
            {
                return false;
            }

            bool result;
            IsErrorInfoSet.Invoke(out result);

            return result;
        }

        /// <summary>
        /// Without the export, the outputs are empty strings and a zero address, so callers need no
        /// null checks.
        /// </summary>
        public static void ClientApiGetLastErrorInfo(out string errorMessage, out string errorStackTrace, out IntPtr errorAddress)
        {
            if (GetLastErrorInfo == null)
            {
                errorMessage = string.Empty;
                errorStackTrace = string.Empty;
                errorAddress = IntPtr.Zero;
                return;
            }

            GetLastErrorInfo.Invoke(out errorMessage, out errorStackTrace, out errorAddress);
        }

        /// <summary>
        /// False without the export, so ReportBuilder then adds no external call stack.
        /// </summary>
        public static bool ClientApiIsExternalErrorSet()
        {
            if (IsExternalErrorSet == null)
            {
                return false;
            }

            bool result;
            IsExternalErrorSet.Invoke(out result);

            return result;
        }
        public static void ClientApiGetExternalErrorInfo(out string errorStackTrace)
        {
            if (GetExternalErrorInfo == null)
            {
                errorStackTrace = string.Empty;
                return;
            }

            GetExternalErrorInfo.Invoke(out errorStackTrace);
        }

        /// <summary>
        /// Without the export, returns false with an empty callstack; otherwise returns the native
        /// result. TryFillAdvancedCallstack treats false as the signal to use managed frames.
        /// </summary>
        public static bool ClientApiTryGetThreadCallstack(int threadId, IntPtr context, out string callstack)
        {
            if (TryGetThreadCallstack == null)
            {
                callstack = string.Empty;
                return false;
            }

            return TryGetThreadCallstack.Invoke(threadId, context, out callstack);
        }

        /// <summary>
        /// The short-circuit keeps a null delegate from being invoked.
        /// </summary>
        public static bool ClientApiIsAdvancedCallstackAvailable()
        {
            return IsAdvancedCallstackAvailable != null && IsAdvancedCallstackAvailable.Invoke();
        }

        /// <summary>
        /// Every delegate uses stdcall and every string crosses as a BSTR. The bool parameters and
        /// results use the default four-byte Windows BOOL marshaling.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ClientApiSetErrorInfoDelegate([MarshalAs(UnmanagedType.BStr)] string errorMsg, [MarshalAs(UnmanagedType.BStr)] string errorReport, IntPtr errorAddr);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ClientApiHandleExceptionDelegate([MarshalAs(UnmanagedType.BStr)] string message);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ClientApiIsErrorInfoSetDelegate(out bool result);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ClientApiGetLastErrorInfoDelegate([MarshalAs(UnmanagedType.BStr)] out string errorMessage, [MarshalAs(UnmanagedType.BStr)] out string errorStackTrace, out IntPtr errorAddress);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ClientApiIsExternalErrorSetDelegate(out bool result);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ClientApiGetExternalErrorInfoDelegate([MarshalAs(UnmanagedType.BStr)] out string errorStackTrace);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ClientApiTryGetThreadCallstackDelegate([In] int threadId, [In] IntPtr context, [MarshalAs(UnmanagedType.BStr)] out string callstack);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool ClientApiIsAdvancedCallstackAvailableDelegate();
    }
}
