// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadRasterImage.
namespace RT_ExpImpDxf
{
    public interface IAcadRasterImage : IAcadEntity
    {
        int GetCoordCount();
        double GetCoordX(short argIndex);
        double GetCoordY(short argIndex);
    }
}
