// Stand-in for the host's interop interface SCHInterfaces.IBasicPolyline.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IBasicPolyline : IGraphicalObject
    {
        TLineStyle GetState_LineStyle();
        int GetState_VerticesCount();
        rt_basic.TLocation GetState_Vertex(int index);
        void SetState_Vertex(int index, rt_basic.TLocation value);
        void SetState_VerticesCount(int value);
        Rt_Schematic.TSize GetState_LineWidth();
        int GetState_HitSegment(rt_basic.TLocation location, int tolerance);
    }
}
