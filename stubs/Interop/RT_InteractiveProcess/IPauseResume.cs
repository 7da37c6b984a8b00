// Stand-in for the host's interop interface RT_InteractiveProcess.IPauseResume.
namespace RT_InteractiveProcess
{
    public interface IPauseResume
    {
        void Resume();
    }
}
