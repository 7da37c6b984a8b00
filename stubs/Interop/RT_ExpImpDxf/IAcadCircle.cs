// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadCircle.
namespace RT_ExpImpDxf
{
    public interface IAcadCircle : IAcadEntity
    {
        double GetCenterX();
        double GetCenterY();
        double GetRadius();
    }
}
