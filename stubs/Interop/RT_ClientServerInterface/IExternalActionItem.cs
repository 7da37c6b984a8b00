// Stand-in for the host's interop interface RT_ClientServerInterface.IExternalActionItem: a menu action.
namespace RT_ClientServerInterface
{
    public interface IExternalActionItem
    {
        bool GetVisible();
        string GetCaption();
        string GetProcess();
        string GetParameters();
    }
}
