// Stand-in for the host's interop interface RT_PCB.IPCB_AccordionDiffPairMakerSettings.
namespace RT_PCB
{
    public interface IPCB_AccordionDiffPairMakerSettings
    {
        IPCB_DifferentialPair GetState_DiffPair();
    }
}
