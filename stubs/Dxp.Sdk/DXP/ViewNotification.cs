// Stand-in for the host SDK's DXP.ViewNotification: a view notification of one code, sent to a document's views.
using RT_ClientServerInterface;

namespace DXP
{
    public class ViewNotification : IViewNotification
    {
        public const int kShutDownProcess = NotificationCode.ViewNotificationCode.eShutdownProcess;
        public const int kApplicationStarted = 2;
        public const int kProjectWindowAcquired = 3;

        private readonly TViewNotification code;

        public ViewNotification(TViewNotification code)
        {
            this.code = code;
        }

        public ViewNotification(int code) : this((TViewNotification)code)
        {
        }

        public int GetCode() => (int)code;
    }
}
