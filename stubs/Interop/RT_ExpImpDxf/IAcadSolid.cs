// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadSolid.
namespace RT_ExpImpDxf
{
    public interface IAcadSolid : IAcadEntity
    {
        int GetCoordCount();
        double GetCoordX(short argIndex);
        double GetCoordY(short argIndex);
    }
}
