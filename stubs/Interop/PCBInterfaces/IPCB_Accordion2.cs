// Stand-in for the host's interop interface PCBInterfaces.IPCB_Accordion2.
namespace PCBInterfaces
{
    public interface IPCB_Accordion2 : RT_PCB.IPCB_Accordion
    {
        int GetState_AccordionLength();
        void UpdateLayer(Basic.TV7_Layer layer);
    }
}
