// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectCircle.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectCircle : IDrawingPrimitive, ILineStyleHolder
    {
        double GetCenterPointX();
        void SetCenterPointX(double value);
        double GetCenterPointY();
        void SetCenterPointY(double value);
        double GetRadius();
        void SetRadius(double value);
        FillStyle GetFillStyle();
        void SetFillStyle(FillStyle value);
    }
}
