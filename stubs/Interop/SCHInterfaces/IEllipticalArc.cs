// Stand-in for the host's interop interface SCHInterfaces.IEllipticalArc.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IEllipticalArc : IArc
    {
        int GetState_SecondaryRadius();
    }
}
