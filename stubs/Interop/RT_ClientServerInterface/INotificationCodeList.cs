// Stand-in for the host's interop interface RT_ClientServerInterface.INotificationCodeList.
namespace RT_ClientServerInterface
{
    public interface INotificationCodeList
    {
        void AddNotificationCode(int code);
    }
}
