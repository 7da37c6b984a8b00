/*
 * Times scrap compiles and spatial analyses per document path, keeping one AbstractLogger per path
 * in a dictionary whose keys ignore case. Nothing is timed unless
 * DebugAdapter.Instance.ScrapLoggingEnabled is on. A finished run is written to
 * AbstractLogger.Logger as an info line with the logger text, "Abort" or "Done", and the path.
 */
using System.Collections.Generic;
using System.Text;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Debug;
using RT_AnalyticsSch;

namespace Melnotro.Sch.Core.Performance
{
    public class ScrapTracker : IScrapTracker
    {
        private Dictionary<string, AbstractLogger> loggers = new Dictionary<string, AbstractLogger>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// For example, force true, allowAbort false and no spatial analysis give "ScrapCompile
        /// force: True allowAbort: False".
        /// </summary>
        private string GetName(bool forceCompile, bool allowAbort, bool spatialAnalysis)
        {
            var builder = new StringBuilder();
            builder.Append(spatialAnalysis ? "SpatialAnalysis" : "ScrapCompile");
            builder.Append(" force: ");
            builder.Append(forceCompile);
            builder.Append(" allowAbort: ");
            builder.Append(allowAbort);

            return builder.ToString();
        }

        public void ScrapBegin(string path, bool forceCompile, bool allowAbort, bool spatialAnalysis)
        {
            if (!DebugAdapter.Instance.ScrapLoggingEnabled)
            {
                return;
            }

            // A logger already stored for the path is reused, so its name keeps the flags of the
            // first begin for that path.
            if (!loggers.TryGetValue(path, out AbstractLogger logger))
            {
                logger = new AbstractLogger(GetName(forceCompile, allowAbort, spatialAnalysis));
                loggers.Add(path, logger);
            }

            logger.BeginLog();
        }

        public void ScrapEnd(string path, bool scrapAborted)
        {
            if (!DebugAdapter.Instance.ScrapLoggingEnabled)
            {
                // Drops any logger left over from when logging was on.
                loggers.Remove(path);
                return;
            }

            // The entry is removed and logged only when EndLog returns true; otherwise it stays
            // for a later ScrapEnd.
            if (loggers.TryGetValue(path, out AbstractLogger logger) && logger.EndLog())
            {
                loggers.Remove(path);
                string actionDone = scrapAborted ? "Abort" : "Done";
                AbstractLogger.Logger.Info($"{logger}    [{actionDone}] {path}");
            }
        }
    }
}
