// Stand-in for the host's interop enum RT_ClientServerInterface.TMacroManagerState.
namespace RT_ClientServerInterface
{
    public enum TMacroManagerState
    {
        msIdle,
        msRecording
    }
}
