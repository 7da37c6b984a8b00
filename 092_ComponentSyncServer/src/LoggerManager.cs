namespace ComponentSync.Server
{
    /// <summary>
    /// The host's logger for component synchronization.
    /// </summary>
    public static class LoggerManager
    {
        private const string LoggerName = "ComponentSync";

        public static RT_LoggerInterfaces.ILogger GetLogger() =>
            DXP.GlobalVars.Client?.GetClientAPI()?.GetLogManager()?.CreateLogger(LoggerName);
    }
}
