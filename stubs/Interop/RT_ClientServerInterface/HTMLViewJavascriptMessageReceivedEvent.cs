// Stand-in for the host's interop event RT_ClientServerInterface.HTMLViewJavascriptMessageReceivedEvent: a page's script sent a message and waits for the answer.
namespace RT_ClientServerInterface
{
    public delegate void HTMLViewJavascriptMessageReceivedEvent(string argType, out TJavascriptAction argAction, out string argName, out string argData);
}
