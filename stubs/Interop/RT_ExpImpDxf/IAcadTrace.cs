// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadTrace.
namespace RT_ExpImpDxf
{
    public interface IAcadTrace : IAcadEntity
    {
        int GetCoordCount();
        double GetCoordX(short argIndex);
        double GetCoordY(short argIndex);
    }
}
