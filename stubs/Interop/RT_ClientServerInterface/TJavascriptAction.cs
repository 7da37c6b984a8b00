// Stand-in for the host's interop enum RT_ClientServerInterface.TJavascriptAction.
namespace RT_ClientServerInterface
{
    public enum TJavascriptAction
    {
        jaNone,
        jaExecuteCallback
    }
}
