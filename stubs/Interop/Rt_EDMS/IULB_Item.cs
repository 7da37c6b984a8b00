// Stand-in for the host's interop interface Rt_EDMS.IULB_Item.
namespace Rt_EDMS
{
    public interface IULB_Item
    {
        bool GetCanUpdate();
        bool GetIsActive();
        // The parameters the item holds itself, apart from its revisions' (114's dynamic parameters).
        int GetParameterCount();
        string GetParameterName(int index);
        string GetParameterByName(string name);
    }
}
