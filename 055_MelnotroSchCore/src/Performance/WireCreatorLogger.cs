/*
 * Times wire drawing with one AbstractLogger under "SCH.DrawingWire.Time"; EndLog sends the time
 * to analytics and resets the logger only when the logger's own EndLog returns true.
 */
using Melnotro.Sch.Core.Debug;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Performance
{
    internal class WireCreatorLogger : IWireCreatorLogger
    {
        private AbstractLogger logger = new AbstractLogger(TRACK_SCOPE);

        private const string TRACK_SCOPE = "SCH.DrawingWire.Time";

        public void BeginLog()
        {
            logger.BeginLog();
        }

        public void EndLog()
        {
            if (logger.EndLog())
            {
                logger.SendToAnalytics();
                logger.Reset();
            }
        }

        public void Reset()
        {
            logger.Reset();
        }
    }
}
