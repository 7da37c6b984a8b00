// Stand-in for the host's interop interface SCHInterfaces.IConnectionLine.
namespace SCHInterfaces
{
    public interface IConnectionLine : ISchLine
    {
        bool GetState_IsInferred();
        TConnectionNodeType GetState_ConnectionType_Start();
        TConnectionNodeType GetState_ConnectionType_End();
    }
}
