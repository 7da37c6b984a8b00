// Stand-in for the host's interop enum Rt_EDMS.TConfigItemType.
namespace Rt_EDMS
{
    public enum TConfigItemType
    {
        CFG_ItemSchematic,
        CFG_ItemPROJECT,
        CFG_ItemOutputJob
    }
}
