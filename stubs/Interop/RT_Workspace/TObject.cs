// Stand-in for the host's interop enum RT_Workspace.TObject: the kinds of object whose editor the panel can open.
namespace RT_Workspace
{
    public enum TObject
    {
        otPin,
        otPinDesignator,
        otPinDescription
    }
}
