// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessLogicalSignal.
namespace SCHInterfaces
{
    public interface ISchHarnessLogicalSignal : IGraphicalObject
    {
        string GetState_Connection1Comp();
        string GetState_Connection2Comp();
        void SetState_Connection1(string componentUniqueId, string pinUniqueId);
        void SetState_Connection2(string componentUniqueId, string pinUniqueId);
    }
}
