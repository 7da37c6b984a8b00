/*
 * Writes panel usage events and elapsed-time measurements to the System.Diagnostics trace
 * listeners.
 */
using System;
using System.Diagnostics;

namespace Melnotro.Edp.ComponentSearch.View.Utils
{
    /// <summary>
    /// Usage and timing records of the panel, written to the trace.
    /// </summary>
    public static class ComponentSearchAnalytics
    {
        /// <summary>
        /// The stopwatch starts when the benchmark is created and the time is written when it is
        /// disposed, so callers wrap the measured work in a using block.
        /// </summary>
        public static IDisposable CreateServerPerformanceBenchmark(string metricName) => new Benchmark(metricName);

        public static void TrackFindSimilarDialogOpening(string category, string componentName) =>
            Trace.WriteLine($"CS.FindSimilar.Open: {category}: {componentName}");

        private sealed class Benchmark : IDisposable
        {
            private readonly string metricName;
            private readonly Stopwatch stopwatch = Stopwatch.StartNew();

            public Benchmark(string metricName) => this.metricName = metricName;

            /// <summary>
            /// Each Dispose call writes its own line, so disposing twice records two entries.
            /// </summary>
            public void Dispose() => Trace.WriteLine($"{metricName}: {stopwatch.ElapsedMilliseconds} ms");
        }
    }
}
