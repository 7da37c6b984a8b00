// Stand-in for the host SDK's DXP.ILogManagerHelper: calls on the log manager.
namespace DXP
{
    public static class ILogManagerHelper
    {
        public static RT_LoggerInterfaces.ILogger CreateLogger(RT_LoggerInterfaces.ILogManager logManager, string name) => logManager?.CreateLogger(name);
    }
}
