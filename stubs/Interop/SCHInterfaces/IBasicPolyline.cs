// Stand-in for the host's interop interface SCHInterfaces.IBasicPolyline.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IBasicPolyline
    {
        TLineStyle GetState_LineStyle();
    }
}
