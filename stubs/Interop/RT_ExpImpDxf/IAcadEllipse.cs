// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadEllipse.
namespace RT_ExpImpDxf
{
    public interface IAcadEllipse : IAcadEntity
    {
        double GetCenterX();
        double GetCenterY();
        double GetEndAngle();
        double GetEndParameter();
        double GetMajorAxisX();
        double GetMajorAxisY();
        double GetMajorRadius();
        double GetMinorAxisX();
        double GetMinorAxisY();
        double GetMinorRadius();
        double GetNormalZ();
        double GetRadiusRatio();
        double GetStartAngle();
        double GetStartParameter();
    }
}
