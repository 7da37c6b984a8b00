// Stand-in for the host's interop interface RT_Workspace.IPowerObject.
namespace RT_Workspace
{
    public interface IPowerObject : INetItem
    {
        string DM_PowerText();
    }
}
