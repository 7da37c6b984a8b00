// Stand-in for the host's interop interface DMObjectInteraction.Interfaces.IDM_FSMTransition.
namespace DMObjectInteraction.Interfaces
{
    public interface IDM_FSMTransition
    {
    }
}
