using System.Runtime.InteropServices;
using Melnotro.Performance.Communication;
using RT_LoggerInterfaces;

namespace Melnotro.Performance.DxpSdk
{
    /// <summary>
    /// COM-visible entry point the host uses to get its performance monitor client, for the session it
    /// started the performance monitor with, and its stack walker.
    /// </summary>
    [ComVisible(true)]
    public class Factory
    {
        public RT_PerformanceMonitor.IPerformanceMonitorClient CreatePerformanceMonitorClient(string argSessionId, ILogger argLogger)
        {
            return new DxpPerformanceMonitorClient(new PerformanceMonitorClient(argSessionId), argLogger);
        }

        public RT_ExceptionHandlingInterfaces.IStackWalker CreateStackWalker()
        {
            return new DxpStackWalker();
        }
    }
}
