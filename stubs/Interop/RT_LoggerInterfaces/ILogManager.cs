// Stand-in for the host's interop interface RT_LoggerInterfaces.ILogManager.
namespace RT_LoggerInterfaces
{
    public interface ILogManager
    {
        ILogger CreateLogger(string sourceLabel);
        bool GetLoggingEnabled();
        ILogger GetDefaultLogger();
        TLogLevel GetLogLevel();
    }
}
