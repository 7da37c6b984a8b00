// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadSpline.
namespace RT_ExpImpDxf
{
    public interface IAcadSpline : IAcadEntity
    {
        double GetControlPointX(int argIndex);
        double GetControlPointY(int argIndex);
        bool GetIsRational();
        double GetKnot(int argIndex);
        int GetKnotsCount();
        int GetNumberOfControlPoints();
        double GetWeight(int argIndex);
    }
}
