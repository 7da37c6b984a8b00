// Stand-in for the host's interop interface Rt_EDMS.IEDMS_ObjectList: host objects read by index.
namespace Rt_EDMS
{
    public interface IEDMS_ObjectList : rt_basic.IInterfaceList
    {
        object Get(int index);
    }
}
