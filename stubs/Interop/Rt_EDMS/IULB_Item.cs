// Stand-in for the host's interop interface Rt_EDMS.IULB_Item.
namespace Rt_EDMS
{
    public interface IULB_Item
    {
        bool GetCanUpdate();
        bool GetIsActive();
    }
}
