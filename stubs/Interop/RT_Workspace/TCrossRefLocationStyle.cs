// Stand-in for the host's interop enum RT_Workspace.TCrossRefLocationStyle.
namespace RT_Workspace
{
    public enum TCrossRefLocationStyle
    {
        slsWire,
        eSymbolNextTo,
        CrossRefLocationStyle_Alphabetical
    }
}
