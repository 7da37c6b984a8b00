// Stand-in for the host's interop interface Rt_Schematic.ISch_Polygon.
namespace Rt_Schematic
{
    public interface ISch_Polygon : ISch_GraphicalObject
    {
        bool GetState_Transparent();
        TSize GetState_LineWidth();
        int GetState_VerticesCount();
        bool GetState_IsSolid();
        rt_basic.TLocation GetState_Vertex(int index);
        void SetState_LineWidth(TSize value);
        void SetState_IsSolid(bool value);
        void SetState_Transparent(bool value);
        void SetState_VerticesCount(int value);
        void SetState_Vertex(int index, rt_basic.TLocation value);
    }
}
