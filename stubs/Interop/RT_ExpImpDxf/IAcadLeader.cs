// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadLeader.
namespace RT_ExpImpDxf
{
    public interface IAcadLeader : IAcadEntity
    {
        double GetCoordX(short argIndex);
        double GetCoordY(short argIndex);
    }
}
