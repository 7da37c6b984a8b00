// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectRegionSegment.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectRegionSegment
    {
        int GetIndex();
        string GetPointX();
        void SetPointX(string value);
        string GetPointY();
        void SetPointY(string value);
        string GetAngle();
        void SetAngle(string value);
    }
}
