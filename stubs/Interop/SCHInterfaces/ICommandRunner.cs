// Stand-in for the host's interop interface SCHInterfaces.ICommandRunner: the runner of a view's interactive process.
namespace SCHInterfaces
{
    public interface ICommandRunner
    {
        void AbortRunningProcess();
        void PauseRunningProcess();
    }
}
