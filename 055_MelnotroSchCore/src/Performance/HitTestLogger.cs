/*
 * Times one hit test at a time when DebugAdapter's hit-test logging is enabled, and writes the
 * result to the shared AbstractLogger log.
 */
using SCHInterfaces;

namespace Melnotro.Sch.Core.Performance
{
    public class HitTestLogger : IHitTestLogger
    {
        private AbstractLogger logger;

        public void BeginTest(string argName)
        {
            if (Debug.DebugAdapter.Instance.HitTestLoggingEnabled)
            {
                logger = new AbstractLogger(argName);
                logger.BeginLog();
            }
        }

        public void EndTest()
        {
            // If the setting is off by the time the test ends, any timer started by BeginTest is
            // dropped without output.
            if (!Debug.DebugAdapter.Instance.HitTestLoggingEnabled)
            {
                logger = null;
                return;
            }
            
            if (logger?.EndLog() == true)
            {
                AbstractLogger.Logger.Info(logger.ToString());
                logger = null;
            }
        }
    }
}
