// Stand-in for the host's interop interface Rt_Schematic.ISch_Arc.
namespace Rt_Schematic
{
    public interface ISch_Arc : ISch_GraphicalObject
    {
        TSize GetState_LineWidth();
        double GetState_EndAngle();
        rt_basic.TLocation GetState_Location();
        int GetState_Radius();
        double GetState_StartAngle();
        void SetState_EndAngle(double value);
        void SetState_Radius(int value);
        void SetState_LineWidth(TSize value);
        void SetState_StartAngle(double value);
    }
}
