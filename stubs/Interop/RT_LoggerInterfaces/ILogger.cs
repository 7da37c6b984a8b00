// Stand-in for the host's interop interface RT_LoggerInterfaces.ILogger.
namespace RT_LoggerInterfaces
{
    public interface ILogger
    {
        void Fatal(string message);
        void Error(string message);
        void Warn(string message);
        void Info(string message);
        void Debug(string message);
        void Trace(string message);
        void Log(TLogLevel level, string message);
        void LogStartProcess(string process, string details, TLogLevel level);
        void LogStopProcess(string process, string details, TLogLevel level);
    }
}
