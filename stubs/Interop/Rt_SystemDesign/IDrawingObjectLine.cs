// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectLine.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectLine : IDrawingPrimitive, ILineStyleHolder
    {
        double GetStartPointX();
        void SetStartPointX(double value);
        double GetStartPointY();
        void SetStartPointY(double value);
        double GetEndPointX();
        void SetEndPointX(double value);
        double GetEndPointY();
        void SetEndPointY(double value);
    }
}
