// Stand-in for the host's interop interface SCHInterfaces.ISCHHitTester.
namespace SCHInterfaces
{
    public interface ISCHHitTester
    {
        THitTestResult GetState_HitTestResult(IGraphicalObject graphicalObject, int x, int y);
    }
}
