// Stand-in for the host's interop interface RT_PCB.IPCB_MaxMinLengthConstraint.
namespace RT_PCB
{
    public interface IPCB_MaxMinLengthConstraint : IPCB_Rule
    {
        int GetState_MinLimit();
        int GetState_MaxLimit();
        double GetState_MinDelay();
        double GetState_MaxDelay();
        bool GetState_UseDelayUnits();
    }
}
