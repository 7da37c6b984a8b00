// Stand-in for the host's interop interface RT_InteractiveProcess.IADInteractiveProcessNotification.
namespace RT_InteractiveProcess
{
    public interface IADInteractiveProcessNotification : RT_ClientServerInterface.ITypedNotification
    {
        object GetState_WorkingObject();
        TInteractiveProcessType GetState_InteractiveProcessType();
        int GetCode();
    }
}
