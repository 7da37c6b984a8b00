// Stand-in for the host's interop interface RT_Workspace.IOutputer.
namespace RT_Workspace
{
    public interface IOutputer
    {
        int DM_ParameterCount();
        IParameter DM_Parameters(int index);
    }
}
