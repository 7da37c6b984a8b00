// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadHatch.
namespace RT_ExpImpDxf
{
    public interface IAcadHatch : IAcadEntity
    {
        int GetNumberOfLoops();
        IBulgeVertexList GetLoop(int argIndex);
    }
}
