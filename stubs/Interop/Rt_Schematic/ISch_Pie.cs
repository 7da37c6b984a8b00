// Stand-in for the host's interop interface Rt_Schematic.ISch_Pie.
namespace Rt_Schematic
{
    public interface ISch_Pie : ISch_Arc
    {
        bool GetState_IsSolid();
    }
}
