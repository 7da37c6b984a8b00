// Stand-in for the host's interop enum Rt_EDMS.enum_ItemsDataBy.
namespace Rt_EDMS
{
    public enum enum_ItemsDataBy
    {
        ItemsData
    }
}
