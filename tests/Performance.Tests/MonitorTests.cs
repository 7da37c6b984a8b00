/*
 * Tests the performance monitor's Watcher, which watches a process and drives an
 * ICallstackCapturer, and tests its CommandOptions parser. Watch starts a watcher and opens a
 * monitor client for the same session ID, so the client's begin and end calls reach the watcher.
 * The recording capturer collects alert comments and counts normal-rate requests, and the tests
 * poll both with timeouts.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Melnotro.Performance;
using Melnotro.Performance.DxpSdk;
using Melnotro.Performance.Monitor;
using Xunit;

namespace Performance.Tests
{
    public class MonitorTests
    {
        /// <summary>
        /// Records what the watcher asks of the capturer.
        /// </summary>
        private sealed class RecordingCapturer : ICallstackCapturer
        {
            /// <summary>
            /// A blocking collection lets a test wait for an alert with TryTake and a timeout.
            /// </summary>
            public readonly BlockingCollection<string> Alerts = new BlockingCollection<string>();
            /// <summary>
            /// Incremented with Interlocked and read with Volatile.Read, so polling reads see each
            /// increment.
            /// </summary>
            public int NormalRateRequests;
            /// <summary>
            /// StopCapture sets it, and tests check it with WaitOne(0), which does not wait.
            /// </summary>
            public readonly ManualResetEvent Stopped = new ManualResetEvent(false);

            public event DumpCallstacksEventHandler DumpCallstacksEvent;

            public void StartCapture()
            {
            }

            public void StopCapture() => Stopped.Set();

            public void SetNormalCaptureRate() => Interlocked.Increment(ref NormalRateRequests);

            public void SetAlertCaptureRate(string comment) => Alerts.Add(comment);

            public void Dispose() => DumpCallstacksEvent = null;
        }

        private static (Watcher, RecordingCapturer, RT_PerformanceMonitor.IPerformanceMonitorClient) Watch(Process process, bool warmUp = true)
        {
            // The client below is created with the same ID, so its events reach this watcher.
            var sessionId = Guid.NewGuid().ToString("N");
            var capturer = new RecordingCapturer();
            var watcher = new Watcher(process, sessionId, capturer);
            watcher.StartWatching();
            // The client as the host gets it from 045's entry, for the session it started the monitor with.
            var client = new Factory().CreatePerformanceMonitorClient(sessionId, null);
            // Events sent before the pipe is up are dropped by design: wait until the watcher hears one.
            var started = Stopwatch.StartNew();
            // Warm-up sends an empty dispatch (message 0) every 50 ms until the watcher asks for
            // the normal rate once. It gives up after 10 seconds.
            while (warmUp && Volatile.Read(ref capturer.NormalRateRequests) == 0 && started.ElapsedMilliseconds < 10000)
            {
                client.BeginDispatchMessage(0);
                client.EndDispatchMessage(0);
                Thread.Sleep(50);
            }
            // After a short settle, the counter and any warm-up alerts are cleared, so each test
            // starts from zero.
            Thread.Sleep(100);
            capturer.NormalRateRequests = 0;
            while (capturer.Alerts.TryTake(out _))
            {
            }
            return (watcher, capturer, client);
        }

        [Fact]
        public void DispatchOver300MsFromTheHostIsReportedAsSlowdownOnce()
        {
            var (watcher, capturer, client) = Watch(Process.GetCurrentProcess());
            try
            {
                // A 100 ms dispatch stays under the limit: no alert arrives within 700 ms, and
                // ending the dispatch asks for the normal rate.
                client.BeginDispatchMessage(0x000F);
                Thread.Sleep(100);
                client.EndDispatchMessage(0x000F);
                Assert.False(capturer.Alerts.TryTake(out _, 700));
                Assert.True(SpinWait.SpinUntil(() => capturer.NormalRateRequests >= 1, 10000));

                // An open dispatch is alerted only after at least 300 ms, the comment names the
                // message, and no second alert follows while the dispatch stays open.
                var dispatch = Stopwatch.StartNew();
                client.BeginDispatchMessage(0x000F);
                Assert.True(capturer.Alerts.TryTake(out var comment, 10000));
                Assert.True(dispatch.ElapsedMilliseconds >= 300);
                Assert.Equal("Message processing is too long. Message: 0x000F (WM_PAINT)", comment);
                Assert.False(capturer.Alerts.TryTake(out _, 700));
                client.EndDispatchMessage(0x000F);
            }
            finally
            {
                watcher.Terminate();
                client.DoDispose();
            }
            // The finally block has run Terminate, so capture must already be stopped.
            Assert.True(capturer.Stopped.WaitOne(0));
        }

        [Fact]
        public void LongCheckSynchronizeIsASlowdownAndEndsAnOpenDispatch()
        {
            var (watcher, capturer, client) = Watch(Process.GetCurrentProcess());
            try
            {
                client.BeginDispatchMessage(0x0201);
                // A CheckSynchronize inside an open dispatch is alerted with its own comment.
                client.BeginCheckSynchronize();
                Assert.True(capturer.Alerts.TryTake(out var comment, 10000));
                Assert.Equal("CheckSynchronize processing is too long.", comment);
                client.EndCheckSynchronize();
                // No dispatch alert follows, even though EndDispatchMessage is never called.
                Assert.False(capturer.Alerts.TryTake(out _, 700));
            }
            finally
            {
                watcher.Terminate();
                client.DoDispose();
            }
        }

        [Fact]
        public void WatchingEndsWhenTheTargetProcessExits()
        {
            // The process exits after about a second. Watch is called without warm-up, so it
            // returns without waiting for client events.
            var target = Process.Start(new ProcessStartInfo("sleep", "1") { UseShellExecute = false });
            var (watcher, capturer, client) = Watch(target, warmUp: false);
            Process exited = null;
            watcher.ProcessExitEvent += (sender, e) => exited = e.Process;

            // By the time IsTerminated is signalled, the exit event has named the target and
            // capture has stopped.
            Assert.True(watcher.IsTerminated.WaitOne(10000));
            Assert.Same(target, exited);
            Assert.True(capturer.Stopped.WaitOne(0));
            client.DoDispose();
        }

        [Fact]
        public void WatchingEndsAndStopsCaptureWhenTheTargetCannotBeWaitedOn()
        {
            var capturer = new RecordingCapturer();
            // This Process was never started and has nothing to wait on, yet the watcher still
            // terminates and stops capture.
            var watcher = new Watcher(new Process(), Guid.NewGuid().ToString("N"), capturer);

            watcher.StartWatching();

            Assert.True(watcher.IsTerminated.WaitOne(10000));
            Assert.True(capturer.Stopped.WaitOne(0));
        }

        [Fact]
        public void CommandLineOptionsIgnoreCaseDashesAndBadNumbers()
        {
            // "--ProcessId" parses despite two dashes and capitals. "main" is not a number, so
            // ThreadId stays null. "-log" with no value turns logging on, and "-loglevel" with no
            // value gives LogLevel 1.
            var options = new CommandOptions(new[] { "--ProcessId", "42", "-threadid", "main", "-sessionid", "s1", "-log", "-loglevel" });

            Assert.Equal(42, options.ProcessId);
            Assert.Null(options.ThreadId);
            Assert.Equal("s1", options.SessionId);
            Assert.True(options.LogEnabled);
            Assert.Equal(1, options.LogLevel);
            // Unset options default to TestMode off and a MelnotroProfilerData folder under the
            // temp path.
            Assert.False(options.TestMode);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "MelnotroProfilerData"), options.ProfilerDataFolder);
        }
    }
}
