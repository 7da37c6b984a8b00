// Stand-in for the host's interop interface Rt_Schematic.ISch_BasicPolyline.
namespace Rt_Schematic
{
    public interface ISch_BasicPolyline : ISch_Polygon
    {
        int GetState_VerticesCount();
        TLineStyle GetState_LineStyle();
        rt_basic.TLocation GetState_Vertex(int index);
        void SetState_Vertex(int index, rt_basic.TLocation value);
        void SetState_LineStyle(TLineStyle value);
    }
}
