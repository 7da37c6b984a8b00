// Stand-in for the host's interop interface Rt_Schematic.ISch_RoundRectangle.
namespace Rt_Schematic
{
    public interface ISch_RoundRectangle : ISch_Rectangle
    {
        int GetState_CornerXRadius();
        int GetState_CornerYRadius();
        void SetState_CornerXRadius(int value);
        void SetState_CornerYRadius(int value);
    }
}
