// Stand-in for the host's interop interface DMObjectInteraction.Interfaces.IDM_FSMState.
namespace DMObjectInteraction.Interfaces
{
    public interface IDM_FSMState
    {
    }
}
