// Stand-in for the host's interop enum RT_Workspace.TECO_Mode.
namespace RT_Workspace
{
    public enum TECO_Mode
    {
        SaveFirst,
        CheckFirst,
        Execute
    }
}
