// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadPoint.
namespace RT_ExpImpDxf
{
    public interface IAcadPoint : IAcadEntity
    {
        double GetX();
        double GetY();
    }
}
