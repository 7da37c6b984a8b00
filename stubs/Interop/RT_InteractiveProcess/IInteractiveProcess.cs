// Stand-in for the host's interop interface RT_InteractiveProcess.IInteractiveProcess.
namespace RT_InteractiveProcess
{
    public interface IInteractiveProcess
    {
        int GetState_ProcessId();
    }
}
