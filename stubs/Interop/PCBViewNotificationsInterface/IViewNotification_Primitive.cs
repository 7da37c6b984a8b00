// Stand-in for the host's interop interface PCBViewNotificationsInterface.IViewNotification_Primitive.
namespace PCBViewNotificationsInterface
{
    public interface IViewNotification_Primitive : RT_ClientServerInterface.INotification
    {
        int GetCode();
        RT_PCB.IPCB_Primitive GetState_IPCBPrimitive();
    }
}
