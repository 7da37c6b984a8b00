// Stand-in for the host's interop interface RT_ClientServerInterface.INavigatorView.
namespace RT_ClientServerInterface
{
    public interface INavigatorView
    {
        string GetAddress();
        void Close();
        IHTMLViewExternalForm GetHTMLView();
    }
}
