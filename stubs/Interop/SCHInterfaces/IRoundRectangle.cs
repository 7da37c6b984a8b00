// Stand-in for the host's interop interface SCHInterfaces.IRoundRectangle.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IRoundRectangle : IRectangle
    {
        int GetState_CornerXRadius();
        int GetState_CornerYRadius();
    }
}
