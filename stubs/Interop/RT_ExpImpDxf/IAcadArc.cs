// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadArc.
namespace RT_ExpImpDxf
{
    public interface IAcadArc : IAcadEntity
    {
        double GetEndPointX();
        double GetEndPointY();
        double GetStartPointX();
        double GetStartPointY();
        void SetEndPoint(double argx, double argy);
        void SetStartPoint(double argx, double argy);
        double GetCenterX();
        double GetCenterY();
        double GetEndAngle();
        double GetNormalX();
        double GetNormalY();
        double GetNormalZ();
        double GetRadius();
        double GetStartAngle();
    }
}
