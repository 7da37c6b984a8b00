// Stand-in for the host's interop enum Rt_Schematic.TFindReplaceSheetScope.
namespace Rt_Schematic
{
    public enum TFindReplaceSheetScope
    {
        schFindReplaceCurrentDocOnly,
        schFindReplaceAllOpenDocs,
        schFindReplaceCurrentProjectAllDocs,
        schFindReplaceSelectedDocsOnly
    }
}
