// Stand-in for the host's interop interface RT_Workspace.IDDMProject.
namespace RT_Workspace
{
    public interface IDDMProject
    {
        uint GetNetColorByName(string netName);
        void SetNetColorByName(string netName, uint color);
    }
}
