// Stand-in for the host's interop enum RT_LoggerInterfaces.TLogLevel.
namespace RT_LoggerInterfaces
{
    public enum TLogLevel
    {
        lmlFatal,
        lmlError,
        lmlWarning,
        lmlInfo,
        lmlDebug,
        lmlTrace,
        eLogLevel_Debug,
        LOG_LEVEL_DETAILED,
        LOG_LEVEL_ERROR
    }
}
