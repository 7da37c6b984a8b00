// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadLine.
namespace RT_ExpImpDxf
{
    public interface IAcadLine : IAcadEntity
    {
        double GetEndPointX();
        double GetEndPointY();
        double GetStartPointX();
        double GetStartPointY();
        void SetEndPoint(double argx, double argy);
        void SetStartPoint(double argx, double argy);
    }
}
