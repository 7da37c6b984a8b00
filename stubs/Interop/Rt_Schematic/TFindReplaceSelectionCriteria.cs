// Stand-in for the host's interop enum Rt_Schematic.TFindReplaceSelectionCriteria.
namespace Rt_Schematic
{
    public enum TFindReplaceSelectionCriteria
    {
        schFindReplaceNone,
        schFindReplaceSelectedObjectsOnly,
        schFindReplaceUnselectedObjectsOnly
    }
}
