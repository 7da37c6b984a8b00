// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectArc.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectArc : IDrawingPrimitive, ILineStyleHolder
    {
        double GetCenterPointX();
        void SetCenterPointX(double value);
        double GetCenterPointY();
        void SetCenterPointY(double value);
        double GetRadius();
        void SetRadius(double value);
        double GetStartAngle();
        void SetStartAngle(double value);
        double GetEndAngle();
        void SetEndAngle(double value);
    }
}
