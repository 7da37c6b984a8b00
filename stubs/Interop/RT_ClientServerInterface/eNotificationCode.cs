// Stand-in for the host's interop enum RT_ClientServerInterface.eNotificationCode.
namespace RT_ClientServerInterface
{
    public enum eNotificationCode
    {
        eNotify_vlt_UpdateConnection,
        eNotify_vlt_ClearConnection
    }
}
