// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadRegion.
namespace RT_ExpImpDxf
{
    public interface IAcadRegion : IAcadEntity
    {
        IAcadEntityList Explode();
    }
}
