// Stand-in for the host's WindowsApi.WinApiHelper: lets the caller's thread handle its waiting messages.
namespace WindowsApi
{
    public static class WinApiHelper
    {
        public enum ProcessMessagesFilter
        {
            All
        }

        public static void ProcessMessages(ProcessMessagesFilter filter, int minMessage, int maxMessage)
        {
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
