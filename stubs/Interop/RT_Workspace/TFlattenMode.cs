// Stand-in for the host's interop enum RT_Workspace.TFlattenMode.
namespace RT_Workspace
{
    public enum TFlattenMode
    {
        eMode_Definition,
        eFM_Default,
        eFM_Off
    }
}
