// Stand-in for the host's interop interface SCHInterfaces.IPie.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IPie : IArc
    {
        bool GetState_IsSolid();
        TSize GetState_LineWidth();
    }
}
