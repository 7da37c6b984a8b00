// Stand-in for the host's interop interface SCHInterfaces.IArc.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IArc : IGraphicalObject
    {
        TSize GetState_LineWidth();
        int GetState_Radius();
        double GetState_StartAngle();
        double GetState_EndAngle();
    }
}
