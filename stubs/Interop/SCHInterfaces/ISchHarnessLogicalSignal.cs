// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessLogicalSignal.
namespace SCHInterfaces
{
    public interface ISchHarnessLogicalSignal : IGraphicalObject
    {
        string GetState_Connection1Comp();
        string GetState_Connection2Comp();
    }
}
