// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectRegion.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectRegion : IDrawingPrimitive, ILineStyleHolder
    {
        IDrawingObjectRegionSegment[] GetRegionSegments();
        void AddRegionSegment(IDrawingObjectRegionSegment segment);
        void RemoveRegionSegment(IDrawingObjectRegionSegment segment);
        FillStyle GetFillStyle();
        void SetFillStyle(FillStyle value);
    }
}
