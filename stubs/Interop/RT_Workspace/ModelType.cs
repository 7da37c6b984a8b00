// Stand-in for the host's interop enum RT_Workspace.ModelType.
namespace RT_Workspace
{
    public enum ModelType
    {
        PCBLIB
    }
}
