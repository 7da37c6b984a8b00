/*
 * Times a batch operation in three phases: the gap from BulkBegin to the first item, each item
 * between SingleBegin and SingleEnd, and the gap from the last SingleEnd to BulkEnd. The outer
 * calls act only when bulkLogger, which is named with an empty string, returns true from BeginLog
 * or EndLog. The phase loggers send their elapsed time to analytics only when it is above zero.
 * Passing argIgnore to the per-item calls keeps that step from being sent.
 */
using RT_AnalyticsSch;

namespace Melnotro.Sch.Core.Performance
{
    public class BulkOperationTracker : IBulkOperationTracker
    {
        private readonly string context;

        private readonly AbstractLogger bulkLogger;
        private readonly AbstractLogger preprocessLogger;
        private readonly AbstractLogger postprocessLogger;
        private readonly AbstractLogger singleLogger;

        public BulkOperationTracker(string context)
        {
            this.context = context;
            bulkLogger = new AbstractLogger(string.Empty);
            preprocessLogger = new AbstractLogger(context + ".PreProcess");
            postprocessLogger = new AbstractLogger(context + ".PostProcess");
            singleLogger = new AbstractLogger(context + ".Time");
        }

        private void Reset()
        {
            preprocessLogger.Reset();
            postprocessLogger.Reset();
            singleLogger.Reset();
        }

        public void BulkBegin()
        {
            if (bulkLogger.BeginLog())
            {
                Reset();
                preprocessLogger.BeginLog();
            }
        }

        public void SingleBegin(bool argIgnore)
        {
            if (preprocessLogger.IsRunning)
            {
                preprocessLogger.EndLog();
                // A zero reading is never sent, and with argIgnore the pre-process time is
                // measured but discarded.
                if (preprocessLogger.ElapsedMilliseconds > 0 && !argIgnore)
                {
                    preprocessLogger.SendToAnalytics();
                }

                preprocessLogger.Reset();
            }

            // Each item starts from a reset timer, so its time does not include an earlier item.
            singleLogger.Reset();
            if (!argIgnore)
            {
                singleLogger.BeginLog();
            }
        }
        
        public void SingleEnd(bool argIgnore)
        {
            if (singleLogger.IsRunning)
            {
                singleLogger.EndLog();
                if (singleLogger.ElapsedMilliseconds > 0 && !argIgnore)
                {
                    singleLogger.SendToAnalytics();
                }

                singleLogger.Reset();
            }
            // The post-process timer restarts after every item, so at BulkEnd it holds only the
            // time since the last item ended.
            postprocessLogger.Reset();
            
            if (!argIgnore)
            {
                postprocessLogger.BeginLog();
            }
        }

        public void BulkEnd()
        {
            if (bulkLogger.EndLog())
            {
                postprocessLogger.EndLog();
                // Unlike the per-item steps, BulkEnd has no ignore flag and sends any positive
                // post-process time.
                if (postprocessLogger.ElapsedMilliseconds > 0)
                {
                    postprocessLogger.SendToAnalytics();
                }

                Reset();
                bulkLogger.Reset();
            }
        }
    }
}
