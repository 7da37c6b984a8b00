// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadLWPolyline.
namespace RT_ExpImpDxf
{
    public interface IAcadLWPolyline : IAcadEntity
    {
        double GetBulge(int argIndex);
        bool GetClosed();
        int GetCoordCount();
        double GetCoordX(int argIndex);
        double GetCoordY(int argIndex);
        double GetEndWidth(int argIndex);
        double GetStartWidth(int argIndex);
    }
}
