// Stand-in for the host's interop interface RT_ExpImpDxf.IRegionEntityList.
namespace RT_ExpImpDxf
{
    public interface IRegionEntityList : IAcadEntityList
    {
        void Add(IAcadEntity argValue);
    }
}
