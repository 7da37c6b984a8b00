// Stand-in for the host's interop interface RT_PerformanceMonitor.IPerformanceMonitorClient.
namespace RT_PerformanceMonitor
{
    public interface IPerformanceMonitorClient
    {
        void BeginDispatchMessage(uint argMessage);
        void EndDispatchMessage(uint argMessage);
        void BeginCheckSynchronize();
        void EndCheckSynchronize();
        void DoDispose();
    }
}
