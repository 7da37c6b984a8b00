// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadPolyline.
namespace RT_ExpImpDxf
{
    public interface IAcadPolyline : IAcadEntity
    {
        bool GetClosed();
        double GetConstantWidth();
        int GetCoordCount();
        double GetCoordX(int argIndex);
        double GetCoordY(int argIndex);
        double GetStartWidth(int argIndex);
        double GetBulge(int argIndex);
    }
}
