// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectRectangle.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectRectangle : IDrawingPrimitive, ILineStyleHolder
    {
        double GetStartPointX();
        void SetStartPointX(double value);
        double GetStartPointY();
        void SetStartPointY(double value);
        double GetWidth();
        void SetWidth(double value);
        double GetHeight();
        void SetHeight(double value);
        FillStyle GetFillStyle();
        void SetFillStyle(FillStyle value);
    }
}
