// Stand-in for the host's interop enum RT_Workspace.TCrossRefPorts.
namespace RT_Workspace
{
    public enum TCrossRefPorts
    {
        eCrossRefPorts_TopMiddleRight,
        CrossRef_Ports_Off,
        CrossRef_Ports_On
    }
}
