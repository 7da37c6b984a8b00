// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPMessageItemDetails: the nested lines of a message.
namespace RT_ClientServerInterface
{
    public interface IDXPMessageItemDetails
    {
        IDXPMessageSubItem GetRootItem();
    }
}
