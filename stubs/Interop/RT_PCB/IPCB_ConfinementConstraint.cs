// Stand-in for the host's interop interface RT_PCB.IPCB_ConfinementConstraint.
namespace RT_PCB
{
    public interface IPCB_ConfinementConstraint
    {
    }
}
