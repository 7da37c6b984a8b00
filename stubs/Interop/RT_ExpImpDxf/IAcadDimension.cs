// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadDimension.
namespace RT_ExpImpDxf
{
    public interface IAcadDimension : IAcadEntity
    {
        string GetBlockName();
        double GetInsertClonePointX2();
        double GetInsertClonePointY2();
        double GetRotation();
    }
}
