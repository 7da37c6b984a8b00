// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectPicture.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectPicture : IDrawingPrimitive
    {
        double GetStartPointX();
        void SetStartPointX(double value);
        double GetStartPointY();
        void SetStartPointY(double value);
        double GetWidth();
        void SetWidth(double value);
        double GetHeight();
        void SetHeight(double value);
        int GetRotation();
        void SetRotation(int value);
        bool GetMaintainAspectRatio();
        void SetMaintainAspectRatio(bool value);
    }
}
