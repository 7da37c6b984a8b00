// Stand-in for the host's interop interface SCHInterfaces.IRobotManager.
namespace SCHInterfaces
{
    public interface IRobotManager
    {
        void SendMessage(object source, object destination, ushort messageId, object messageData);
        void BeginUpdate();
        void EndUpdate();
        System.IntPtr GetStateRobotByName(string robotName);
    }
}
