using System;
using System.Diagnostics;
using NLog;
using RT_AnalyticsSch;

namespace Melnotro.Sch.Core.Performance
{
    /// <summary>
    /// Times one named operation. Begin/end calls nest: only the outermost BeginLog starts the
    /// timer and only the matching outermost EndLog stops it; both then return true.
    /// </summary>
    public class AbstractLogger : IBasicLogger
    {
        public static readonly Logger Logger = LogManager.GetLogger("Melnotro.Sch.Core.Performance");

        private readonly string name;
        private readonly Stopwatch stopwatch = new Stopwatch();
        private int depth;

        public AbstractLogger(string name)
        {
            this.name = name;
        }

        public bool IsRunning => depth > 0;

        public TimeSpan Elapsed => stopwatch.Elapsed;

        public long ElapsedMilliseconds => stopwatch.ElapsedMilliseconds;

        public bool BeginLog()
        {
            if (++depth != 1)
            {
                return false;
            }

            stopwatch.Start();
            return true;
        }

        public bool EndLog()
        {
            if (depth == 0 || --depth != 0)
            {
                return false;
            }

            stopwatch.Stop();
            return true;
        }

        public void Pause()
        {
            if (depth > 0)
            {
                stopwatch.Stop();
            }
        }

        public void Resume()
        {
            if (depth > 0)
            {
                stopwatch.Start();
            }
        }

        public void Reset()
        {
            depth = 0;
            stopwatch.Reset();
        }

        /// <summary>
        /// The name's first part is the scope and the rest the feature ("SCH.DrawingWire.Time").
        /// </summary>
        public void SendToAnalytics()
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            int dot = name.IndexOf('.');
            AnalyticsUtils.TrackTime(dot < 0 ? name : name.Substring(0, dot), dot < 0 ? string.Empty : name.Substring(dot + 1), Elapsed);
        }

        public override string ToString() => $"{name}: {Elapsed.TotalMilliseconds:0} ms";
    }
}
