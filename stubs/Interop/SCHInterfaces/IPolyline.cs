// Stand-in for the host's interop interface SCHInterfaces.IPolyline.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IPolyline : IBasicPolyline
    {
        TLineShape GetState_EndLineShape();
        TSize GetState_LineShapeSize();
        TLineShape GetState_StartLineShape();
    }
}
