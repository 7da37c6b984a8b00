/*
 * Collects painting durations in ticks from any thread and, every ten seconds, logs their count,
 * minimum, median and maximum through NLog before clearing them. RegisterMeasurement and the timer
 * callback share one list guarded by a single lock object, so adding, sorting, reading and
 * clearing never overlap. Dispose stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NLog;

namespace Melnotro.Sch.Painter.Debug
{
    public class PaintingTimeLogger : IDisposable
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly Timer timer;
        private readonly List<long> measurements = new List<long>();
        private readonly object measurementsSyncObject = new object();

        public PaintingTimeLogger()
        {
            // The first callback runs after 10000 ms and then every 10000 ms on a thread-pool
            // thread, which is why the list needs the lock.
            timer = new Timer(LogIfPossible, null, 10000, 10000);
        }

        public void RegisterMeasurement(long measurement)
        {
            lock (measurementsSyncObject)
            {
                measurements.Add(measurement);
            }
        }

        private void LogIfPossible(object state)
        {
            lock (measurementsSyncObject)
            {
                // An interval with no measurements logs nothing.
                if (!measurements.Any())
                {
                    return;
                }
                // Sorting makes index 0 the minimum and the last index the maximum, and it is the
                // precondition GetMedian relies on.
                measurements.Sort();
                Logger.Info(
                    "PaintingTimeLogger: MEASUREMENTS = {0}, MIN = {1:g}, MEDIAN = {2:g}, MAX = {3:g}",
                    measurements.Count,
                    TimeSpan.FromTicks(measurements[0]),
                    TimeSpan.FromTicks(GetMedian()),
                    TimeSpan.FromTicks(measurements[measurements.Count - 1]));
                // Clearing means each log line covers only the measurements since the previous
                // one.
                measurements.Clear();
            }
        }

        private long GetMedian()
        {
            // Must run under the lock on the sorted, non-empty list; with 4 values 10, 20, 30, 41
            // it returns (20 + 30) / 2 = 25, and integer division drops any half tick.
            if (measurements.Count % 2 == 0)
            {
                return
                    (measurements[measurements.Count / 2 - 1] + measurements[measurements.Count / 2]) / 2;
            }
            return measurements[measurements.Count / 2];
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
