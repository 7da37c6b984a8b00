// Stand-in for the host's interop interface Rt_IDMObjectList.IDMObjectList.
namespace Rt_IDMObjectList
{
    public interface IDMObjectList
    {
    }
}
