// Stand-in for the host's interop interface PCBInterfaces.IPCBNavigatorInterface: the PCB navigator panel's view.
namespace PCBInterfaces
{
    public interface IPCBNavigatorInterface
    {
        void SetState_PanelMode(TPanelMode panelMode);
    }
}
