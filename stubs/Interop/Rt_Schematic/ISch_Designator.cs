// Stand-in for the host's interop interface Rt_Schematic.ISch_Designator.
namespace Rt_Schematic
{
    public interface ISch_Designator : ISch_Parameter
    {
        int GetState_OwnerPartId();
    }
}
