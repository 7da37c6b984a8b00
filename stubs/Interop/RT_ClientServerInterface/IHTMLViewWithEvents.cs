// Stand-in for the host's interop interface RT_ClientServerInterface.IHTMLViewWithEvents: a browser form's page events.
namespace RT_ClientServerInterface
{
    public interface IHTMLViewWithEvents
    {
        void SetOnLocationChange(HTMLViewLocationChangeEvent argEvent);
        void SetOnJavascriptMessageReceived(HTMLViewJavascriptMessageReceivedEvent argEvent);
    }
}
