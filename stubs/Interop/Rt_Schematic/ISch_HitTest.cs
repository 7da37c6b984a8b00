// Stand-in for the host's interop interface Rt_Schematic.ISch_HitTest.
namespace Rt_Schematic
{
    public interface ISch_HitTest
    {
        ISch_GraphicalObject GetState_HighestPriorityObject();
        ISch_GraphicalObject GetState_SecondHighestPriorityObject();
    }
}
