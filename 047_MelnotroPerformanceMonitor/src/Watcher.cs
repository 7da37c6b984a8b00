/*
 * Watches the target process for slow message dispatch and slow CheckSynchronize calls, and for
 * its exit, and adjusts the capture rate of the callstack capturer accordingly. Events from
 * PerformanceMonitorServer arrive through OnPerformanceEvent, which updates the begin and end
 * state under stateChangeLock and signals stateChangeEvent. A worker thread started by
 * StartWatching waits on terminateEvent, the process handle and stateChangeEvent with a 300 ms
 * timeout. A state change requests the normal capture rate, while a timeout checks whether an open
 * state has lasted longer than 300 ms and, if so, requests the alert rate once for that state. The
 * loop's finally stops listening and capture and then sets isTerminatedEvent.
 */
using System;
using System.Threading;
using Melnotro.Performance.Common;
using Melnotro.Performance.Communication;

namespace Melnotro.Performance.Monitor
{
    internal delegate void ProcessExitEventHandler(object sender, ProcessExitEventArgs e);

    internal sealed class Watcher : Disposable
    {
        /// <summary>
        /// Serves both as the wait timeout and as the slowdown threshold.
        /// </summary>
        private const int EventProcessingThresholdMs = 300;

        private readonly System.Diagnostics.Process watchProcess;
        private readonly IPerformanceMonitorServer performanceMonitorServer;
        private readonly ICallstackCapturer callstackCapturer;
        private readonly bool disableSlowdownDetection;

        private readonly ManualResetEvent terminateEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent isTerminatedEvent = new ManualResetEvent(false);
        private readonly AutoResetEvent stateChangeEvent = new AutoResetEvent(false);
        // lock on state changing
        private readonly object stateChangeLock = new object();
        
        private Thread workerThread;
        /// <summary>
        /// These fields are shared by the event callback and the worker thread, and are read and
        /// written only under stateChangeLock.
        /// </summary>
        private bool isProcessingMessage;
        private uint msgMessage;
        private int msgTimeSendMs;
        private bool msgReported;
        private bool inCheckSynchronize;
        private int syncTimeSendMs;
        private bool syncReported;

        /// <summary>
        /// Set only in the watch loop's finally block, so waiting on it before StartWatching is
        /// called blocks indefinitely.
        /// </summary>
        public WaitHandle IsTerminated => isTerminatedEvent;

        public event ProcessExitEventHandler ProcessExitEvent;


        public Watcher(System.Diagnostics.Process watchProcess, string sessionId, ICallstackCapturer callstackCapturer, bool disableSlowdownDetection = false)
        {
            this.watchProcess = watchProcess;
            this.performanceMonitorServer = new PerformanceMonitorServer(sessionId) { OnPerformanceEvent = OnPerformanceEvent };
            this.callstackCapturer = callstackCapturer;
            this.disableSlowdownDetection = disableSlowdownDetection;
        }

        public void StartWatching()
        {
            workerThread = new Thread(WatchLoopHandleErrors) { Name = "Watching thread" };
            workerThread.Start();
        }

        /// <summary>
        /// Must be called after StartWatching, because it blocks until the loop's finally sets
        /// isTerminatedEvent.
        /// </summary>
        public void Terminate()
        {
            terminateEvent.Set(); 
            isTerminatedEvent.WaitOne();
        }

        /// <summary>
        /// Unknown event types throw instead of being ignored.
        /// </summary>
        private void OnPerformanceEvent(ref PerformanceEvent performanceEvent, int timeSendMs)
        {
            switch (performanceEvent.EventType)
            {
                case PerformanceEventType.BeginDispatchMessage:
                    BeginDispatchMessage(performanceEvent.Message, timeSendMs);
                    break;
                case PerformanceEventType.EndDispatchMessage:
                    EndDispatchMessage();
                    break;
                case PerformanceEventType.BeginCheckSynchronize:
                    BeginCheckSynchronize(timeSendMs);
                    break;
                case PerformanceEventType.EndCheckSynchronize:
                    EndCheckSynchronize();
                    break;
                default:
                    throw new NotSupportedException($"Event type not supported: {performanceEvent.EventType}");
            }
        }

        /// <summary>
        /// Every begin overwrites the previous message and restarts its timing, even if that
        /// message never ended. It also clears msgReported, so the new message can be reported
        /// once.
        /// </summary>
        private void BeginDispatchMessage(uint message, int timeSendMs)
        {
            lock (stateChangeLock)
            {
                isProcessingMessage = true;
                msgMessage = message;
                msgTimeSendMs = timeSendMs;
                msgReported = false;
                stateChangeEvent.Set();
            }
        }

        private void EndDispatchMessage()
        {
            lock (stateChangeLock)
            {
                // An end with no open dispatch changes nothing and does not wake the worker.
                if (isProcessingMessage)
                {
                    isProcessingMessage = false;
                    stateChangeEvent.Set();
                }
            }
        }

        /// <summary>
        /// Closing an open dispatch matters because CheckForSlowdown tests the message state before
        /// the sync state, so a stale isProcessingMessage would hide a slow CheckSynchronize.
        /// </summary>
        private void BeginCheckSynchronize(int timeSendMs)
        {
            // if missed end dispatch message
            EndDispatchMessage();

            lock (stateChangeLock)
            {
                // if two or more BeginCheckSynchronize happened during checksynchronize
                if (!inCheckSynchronize)
                {
                    syncTimeSendMs = timeSendMs;
                    inCheckSynchronize = true;
                    syncReported = false;
                    stateChangeEvent.Set();
                }
            }
        }

        private void EndCheckSynchronize()
        {
            lock (stateChangeLock)
            {
                if (inCheckSynchronize)
                {
                    inCheckSynchronize = false;
                    stateChangeEvent.Set();
                }
            }
        }

        private void WatchLoopHandleErrors()
        {
            try
            {
                WatchLoop();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private void WatchLoop()
        {
            try
            {
                callstackCapturer.StartCapture();
                performanceMonitorServer.StartListening();
                var handle = new WaitHandleWrapper(watchProcess.Handle);
                // When several handles are signaled, WaitAny returns the lowest index, so
                // termination wins over process exit and process exit wins over a state change. A
                // process handle becomes signaled when the process exits.
                var waitHandles = new WaitHandle[] { terminateEvent, handle, stateChangeEvent };
                while (true)
                {
                    // The timeout fires only after 300 ms pass without any signal, so a steady
                    // stream of state changes postpones the slowdown check.
                    var waitResult = WaitHandle.WaitAny(waitHandles, EventProcessingThresholdMs);
                    if (waitResult == WaitHandle.WaitTimeout)
                    {
                        CheckForSlowdown(out var slowdown, out var comment);
                        if (slowdown)
                        {
                            callstackCapturer.SetAlertCaptureRate(comment);
                        }
                        continue;
                    }

                    var waitHandle = waitHandles[waitResult];
                    if (waitHandle == terminateEvent)
                    {
                        break;
                    }

                    if (waitHandle == handle)
                    {
                        ProcessExitEvent?.Invoke(this, new ProcessExitEventArgs(watchProcess));
                        break;
                    }

                    if (waitHandle == stateChangeEvent)
                    {
                        // Any begin or end event requests the normal capture rate.
                        callstackCapturer.SetNormalCaptureRate();
                    }
                }
            }
            finally
            {
                // Runs both on normal exit and when an exception is thrown, so waiters on
                // IsTerminated are released in either case.
                performanceMonitorServer.StopListening();
                callstackCapturer.StopCapture();
                isTerminatedEvent.Set();
            }
        }

        private void CheckForSlowdown(out bool slowdown, out string comment)
        {
            slowdown = false;
            comment = null;

            if (disableSlowdownDetection)
                return;

            lock (stateChangeLock)
            {
                // A message in progress takes precedence; the sync state is checked only when no
                // message is being processed.
                if (isProcessingMessage)
                {
                    // In the default unchecked context, subtracting int tick counts stays correct
                    // across a TickCount wraparound. For example, a send time of 1000 and a
                    // current tick of 1350 give 350 > 300, so a slowdown is reported, and
                    // msgReported stops it repeating at the next timeout.
                    var timeInState = Environment.TickCount - msgTimeSendMs;
                    slowdown = timeInState > EventProcessingThresholdMs && !msgReported;
                    if (slowdown)
                    {
                        // X4 pads the value to at least four hex digits; for example, 15 becomes
                        // 0x000F.
                        comment = "Message processing is too long. Message: 0x" + msgMessage.ToString("X4") + Utils.GetMessageDetails(msgMessage);
                        msgReported = true;
                    }
                }
                else if (inCheckSynchronize)
                {
                    var timeInState = Environment.TickCount - syncTimeSendMs;
                    slowdown = timeInState > EventProcessingThresholdMs && !syncReported;
                    if (slowdown)
                    {
                        comment = "CheckSynchronize processing is too long.";
                        syncReported = true;
                    }
                }
            }
        }

        /// <summary>
        /// Does not stop the worker thread. Run disposes the watcher only after IsTerminated is
        /// set, by which point the loop no longer uses these events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                (performanceMonitorServer as IDisposable)?.Dispose();
                terminateEvent.Dispose();
                isTerminatedEvent.Dispose();
                stateChangeEvent.Dispose();
            }
        }
    }
}
