// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadEntityList.
namespace RT_ExpImpDxf
{
    public interface IAcadEntityList
    {
        IAcadEntity Get(int argIndex);
        int GetCount();
    }
}
