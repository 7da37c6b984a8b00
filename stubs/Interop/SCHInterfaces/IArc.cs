// Stand-in for the host's interop interface SCHInterfaces.IArc.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IArc
    {
        TSize GetState_LineWidth();
        int GetState_Radius();
    }
}
