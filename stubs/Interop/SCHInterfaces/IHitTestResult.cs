// Stand-in for the host's interop interface SCHInterfaces.IHitTestResult.
namespace SCHInterfaces
{
    public interface IHitTestResult
    {
        THitTestResult GetState_HitTestResult(IGraphicalObject graphicalObject, int x, int y);
    }
}
