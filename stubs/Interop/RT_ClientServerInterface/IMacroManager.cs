// Stand-in for the host's interop interface RT_ClientServerInterface.IMacroManager.
namespace RT_ClientServerInterface
{
    public interface IMacroManager
    {
        TMacroManagerState GetState();
        void AddRecord(string serverName, string key, string value);
    }
}
