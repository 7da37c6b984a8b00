// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPMessageSubItem: one line in a message's details.
namespace RT_ClientServerInterface
{
    public interface IDXPMessageSubItem
    {
        IDXPMessageSubItem AddSubItem(string text, int imageIndex, string callBackProcess, string callBackParameters);
    }
}
