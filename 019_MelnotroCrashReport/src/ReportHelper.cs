/*
 * Text helpers for reports: a timestamp, the module where the innermost exception was thrown, and
 * a one-line message covering the whole exception chain.
 */
using System; 
using System.Reflection; 
 
namespace Melnotro.CrashReport 
{ 
    internal static class ReportHelper 
    { 
        public static string GetCurrentDateTime() 
        { 
            return string.Format("{0:yyyy-MM-dd, hh:mm:ss, fff}ms", DateTime.Now); 
        } 
 
        /// <summary>
        /// e must not be null. Returns an empty string when the innermost exception has no target
        /// method, for instance when it was never thrown.
        /// </summary>
        public static string GetBaseExceptionModuleName(Exception e) 
        { 
            var result = e; 
            while (result.InnerException != null) 
            { 
                result = result.InnerException; 
            } 
            return result.TargetSite != null && result.TargetSite.Module != null ? result.TargetSite.Module.Name : ""; 
        } 
 
        /// <summary>
        /// Example: message "A" wrapping an InvalidOperationException with message "B\r\nC" gives
        /// "A ---&gt; System.InvalidOperationException: B  C", because CR and LF each become a
        /// space.
        /// </summary>
        public static string GetExceptionMessage(Exception e) 
        { 
            if (e == null) 
            { 
                return string.Empty; 
            } 
 
            var result = FormatExceptionMessage(e.Message); 
 
            for (var inner = e.InnerException; inner != null; inner = inner.InnerException) 
            { 
                result += " ---> " + inner.GetType().FullName + ": " + FormatExceptionMessage(inner.Message); 
            } 
 
            return result; 
        }

        private static string FormatExceptionMessage(string message)
        {
            return !string.IsNullOrEmpty(message) ? message.Replace('\r', ' ').Replace('\n', ' ') : string.Empty;
        }
    }
}
