/*
 * Brackets each paint with progress start and end notices to the debug access object. When painter
 * logging is enabled, it also times the paint with one reused logger and logs the result.
 */
using SCHInterfaces;

namespace Melnotro.Sch.Core.Performance
{
    public class PainterLogger : IPainterLogger
    {
        private AbstractLogger logger = new AbstractLogger("Painter.Draw");

        public void BeginPaint()
        {
            Debug.DebugAdapter.Instance.Access?.ProgressStart(Debug.ProgressType.ePaint);
            if (Debug.DebugAdapter.Instance.PainterLoggingEnabled)
            {
                // Reset before each paint, so the logged time covers only this paint.
                logger.Reset();
                logger.BeginLog();
            }
        }

        public void EndPaint()
        {
            Debug.DebugAdapter.Instance.Access?.ProgressEnd(Debug.ProgressType.ePaint);
            if (Debug.DebugAdapter.Instance.PainterLoggingEnabled && logger.EndLog())
            {
                AbstractLogger.Logger.Info(logger.ToString());
            }
        }
    }
}
