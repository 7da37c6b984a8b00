// Stand-in for the host's interop interface Rt_Schematic.ISch_EllipticalArc.
namespace Rt_Schematic
{
    public interface ISch_EllipticalArc : ISch_Arc
    {
        int GetState_SecondaryRadius();
        void SetState_SecondaryRadius(int value);
    }
}
