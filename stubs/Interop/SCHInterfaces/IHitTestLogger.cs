// Stand-in for the host's interop interface SCHInterfaces.IHitTestLogger.
namespace SCHInterfaces
{
    public interface IHitTestLogger
    {
        void BeginTest(string argName);
        void EndTest();
    }
}
