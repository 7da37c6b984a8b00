// Stand-in for the host's interop interface SCHInterfaces.ICmdLogger.
namespace SCHInterfaces
{
    public interface ICmdLogger
    {
        void BeginCmd(string argName);
        void EndCmd();
        void EndInit();
        void BeginFinish();
        void BeginMessage(int argCode);
        void EndMessage();
        void BeginPaint();
        void EndPaint();
    }
}
