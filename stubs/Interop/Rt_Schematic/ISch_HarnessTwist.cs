// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessTwist.
namespace Rt_Schematic
{
    public interface ISch_HarnessTwist : ISch_Rectangle
    {
        TRotationBy90 GetState_Orientation();
        void SetState_Orientation(TRotationBy90 value);
    }
}
