// Stand-in for the host's interop interface RT_PCB.IPCB_Accordion.
namespace RT_PCB
{
    public interface IPCB_Accordion : IPCB_Group
    {
        IPCB_AccordionMakerSettings GetState_Settings();
        bool Rebuild();
        IPCB_Net GetState_Net();
    }
}
