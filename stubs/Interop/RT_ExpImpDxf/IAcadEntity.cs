// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadEntity.
namespace RT_ExpImpDxf
{
    public interface IAcadEntity
    {
        string GetEntityName();
        string GetLayer();
    }
}
