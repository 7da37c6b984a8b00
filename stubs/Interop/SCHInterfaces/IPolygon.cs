// Stand-in for the host's interop interface SCHInterfaces.IPolygon.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IPolygon : IGraphicalObject
    {
        bool GetState_IsSolid();
        TSize GetState_LineWidth();
        int GetState_SelectedVertexIndex();
        int GetState_SelectedVertexIndex2();
        bool GetState_Transparent();
        TLocation GetState_Vertex(int index);
        void SetState_Vertex(int index, TLocation value);
        int GetState_VerticesCount();
        void SetState_VerticesCount(int value);
        void InsertVertex(int index);
        Rt_Schematic.TLineStyle GetState_LineStyle();
        int GetState_HitSegment(rt_basic.TLocation location, int tolerance);
        void SynchronizeLocationCountToInner();
    }
}
