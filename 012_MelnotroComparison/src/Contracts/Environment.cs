/*
 * Bundles the client and logger handed to the comparison code, and passes info, warning and fatal
 * messages to that logger unchanged.
 */
using RT_ClientServerInterface;
using RT_LoggerInterfaces;

namespace Melnotro.Comparison.Contracts
{
    /// <summary>
    /// Represents execution environment.
    /// </summary>
    public class Environment
    {
        /// <summary>
        /// Neither argument is checked, so a null logger fails only when one of the Log methods is
        /// first called.
        /// </summary>
        public Environment(IClient client, ILogger logger)
        {
            Client = client;
            Logger = logger;
        }

        public IClient Client { get; }

        public ILogger Logger { get; }

        public void LogInfo(string text)
        {
            Logger.Info(text);
        }

        public void LogWarn(string text)
        {
            Logger.Warn(text);
        }

        public void LogFatal(string text)
        {
            Logger.Fatal(text);
        }
    }
}
