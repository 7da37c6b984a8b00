// Stand-in for the host's interop interface RT_ExpImpDxf.IBulgeVertexList.
namespace RT_ExpImpDxf
{
    public interface IBulgeVertexList
    {
        int GetCount();
        double GetX(int argIndex);
        double GetY(int argIndex);
        double GetBulge(int argIndex);
    }
}
