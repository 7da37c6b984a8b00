// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadMLine.
namespace RT_ExpImpDxf
{
    public interface IAcadMLine : IAcadEntity
    {
        int GetCoordCount();
        double GetCoordX(int argIndex);
        double GetCoordY(int argIndex);
    }
}
