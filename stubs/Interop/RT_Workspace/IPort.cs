// Stand-in for the host's interop interface RT_Workspace.IPort.
namespace RT_Workspace
{
    public interface IPort : INetItem
    {
        string DM_PortName();
    }
}
