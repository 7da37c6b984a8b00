// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessLayoutCoveringItem.
namespace Rt_Schematic
{
    public interface ISch_HarnessLayoutCoveringItem
    {
        ISch_GraphicalObject GetState_GraphicalObject();
    }
}
