// Stand-in for the host's interop interface RT_PCB.IPCB_RegionShape.
namespace RT_PCB
{
    public interface IPCB_RegionShape
    {
        int GetState_ShapeSegmentCount();
        void InsertSegmentAt(int index);
        TPolySegment GetState_ShapeSegment(int index);
        void SetState_ShapeSegment(int index, TPolySegment segment);
        void UpdateContourFromShape(bool updateRegion);
        void DeleteSegmentAt(int index);
    }
}
