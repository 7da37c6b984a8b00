// Stand-in for the host's interop enum Rt_Schematic.TPhysicalModelViewType.
namespace Rt_Schematic
{
    public enum TPhysicalModelViewType
    {
        ePMV_None
    }
}
