/*
 * Samples one thread's call stack on a background thread at a normal rate, and at a faster alert
 * rate on request, handing the alert-time stacks to subscribers. The worker waits on a stop event,
 * a rate-change event and an alert timer, with the capture interval as its timeout, and each
 * timeout calls the current capture delegate. In normal mode only the latest stack is kept; an
 * alert starts a new list seeded with it, which is dumped through DumpCallstacksEvent when normal
 * mode is requested again or the timer fires. Public methods only set volatile flags and signal,
 * and all mode state changes on the worker thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.Performance.StackWalk
{
    public sealed class CallstackCapturer : Disposable, ICallstackCapturer
    {
        /// <summary>
        /// Gates the timing and debug printing in GetCallstack and the walker's internal debug
        /// option.
        /// </summary>
        private static readonly bool DisplayDebugInfo = false;

        public event DumpCallstacksEventHandler DumpCallstacksEvent;

        private readonly ManualResetEvent terminateEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by the loop's finally block however the loop ends, so StopCapture can block until
        /// the worker is done.
        /// </summary>
        private readonly ManualResetEvent isTerminatedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Auto-reset, so several rate requests made before the worker wakes collapse into one
        /// wake-up, which then acts on the latest setAlert.
        /// </summary>
        private readonly AutoResetEvent captureRateChangeEvent = new AutoResetEvent(false);
        private readonly WaitableTimer alertTimer = new WaitableTimer(false);

        private readonly int threadId;
        private readonly int normalCaptureRate;
        private readonly int alertCaptureRate;
        private readonly int alertMaxTimeMs;

        private readonly IStackWalker stackWalker;
        private Thread workerThread;
        /// <summary>
        /// Only the newest normal-mode capture is kept; it becomes the first entry of the list when
        /// an alert starts.
        /// </summary>
        private ICallstack latestNormalCallstack;
        private ICallstackList alertCallstacks;
        private int delayBetweenCapturesMs;

        private delegate void CaptureCallstackDelegate();
        /// <summary>
        /// Swapped between CaptureNormalCallstack and CaptureAlertCallstack on the worker thread;
        /// the loop calls it on each timeout without checking the mode.
        /// </summary>
        private CaptureCallstackDelegate CaptureCallstack { get; set; }

        /// <summary>
        /// isAlert is the mode the worker is actually in, while setAlert is the mode callers last
        /// asked for; they differ until the worker handles the rate-change event.
        /// </summary>
        private volatile bool isAlert;

        private volatile bool setAlert;
        private volatile string alertComment;

        /// <summary>
        /// No thread starts here; capture begins with StartCapture, in normal mode.
        /// </summary>
        public CallstackCapturer(int processId, int threadId,
            int normalCaptureRate, int alertCaptureRate, int alertMaxTimeMs)
        {
            this.threadId = threadId;
            this.normalCaptureRate = normalCaptureRate;
            this.alertCaptureRate = alertCaptureRate;
            this.alertMaxTimeMs = alertMaxTimeMs;

            CaptureCallstack = CaptureNormalCallstack;
            SetDelayBetweenCaptures(normalCaptureRate);

            stackWalker = new StackWalker(processId);
            stackWalker.Options.CollectDebugSymbols = true;
            stackWalker.Options.CollectManagedFrames = true;
            stackWalker.Options.CollectInternalDebugInfo = DisplayDebugInfo;
        }

        /// <summary>
        /// Runs the capture loop on a new thread; exceptions thrown inside it are logged rather
        /// than raised to the caller.
        /// </summary>
        public void StartCapture()
        {
            workerThread = new Thread(CaptureLoopHandleErrors)
            {
                Name = "Callstack capture thread"
            };
            workerThread.Start();
        }

        /// <summary>
        /// Blocks until the loop's finally block sets isTerminatedEvent.
        /// </summary>
        public void StopCapture()
        {
            terminateEvent.Set();
            isTerminatedEvent.WaitOne();
        }

        public void SetNormalCaptureRate()
        {
            ChangeCaptureRate(false);
        }

        /// <summary>
        /// The comment is logged as a warning when the alert begins, stored as the Comment
        /// parameter of each alert capture, and passed along with the dump.
        /// </summary>
        public void SetAlertCaptureRate(string comment)
        {
            ChangeCaptureRate(true, comment);
        }

        #region Internal

        private void CaptureLoopHandleErrors()
        {
            try
            {
                CaptureLoop();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private void CaptureLoop()
        {
            // WaitAny reports the lowest index among signalled handles, so terminateEvent, listed
            // first, wins over a pending rate change or timer.
            var handles = new WaitHandle[] { terminateEvent, captureRateChangeEvent, alertTimer };
            try
            {
                while (true)
                {
                    // The timeout is the capture interval, so a capture happens only after a full
                    // interval with no signal; any handled signal starts a new full wait.
                    var handle = WaitHandle.WaitAny(handles, delayBetweenCapturesMs);
                    if (handle == WaitHandle.WaitTimeout)
                    {
                        CaptureCallstack();
                        continue;
                    }
                    var triggeredHandle = handles[handle];
                    if (triggeredHandle == terminateEvent)
                    {
                        break;
                    }
                    if (triggeredHandle == captureRateChangeEvent)
                    {
                        OnCaptureRateChange();
                        continue;
                    }
                    if (triggeredHandle == alertTimer)
                    {
                        OnAlertTimer();
                    }
                }
            }
            finally
            {
                isTerminatedEvent.Set();
            }
        }

        /// <summary>
        /// Only records the request and wakes the worker, so mode changes happen on the capture
        /// thread. A request for the mode already requested returns early, so a second alert call
        /// keeps the first comment.
        /// </summary>
        private void ChangeCaptureRate(bool alert, string comment = null)
        {
            if (setAlert == alert)
            {
                return;
            }
            setAlert = alert;
            if (alert)
            {
                alertComment = comment;
            }
            captureRateChangeEvent.Set();
        }

        private void OnCaptureRateChange()
        {
            if (setAlert)
            {
                DoSetAlertCaptureRate();
            }
            else
            {
                DoSetNormalCaptureRate();
            }
        }

        /// <summary>
        /// The latest normal stack, which carries CallstackIndex 1, is moved into the new list
        /// first, so the immediate capture below gets index 2; with no stored stack it gets 1.
        /// Capturing before the delay changes means the alert series starts without waiting an
        /// interval, and the timer bounds how long alert mode lasts.
        /// </summary>
        private void DoSetAlertCaptureRate()
        {
            if (isAlert)
            {
                return;
            }

            if (!string.IsNullOrEmpty(alertComment))
            {
                Logger.Warning(alertComment);
            }

            Logger.Debug("Set alert capture rate");
            isAlert = true;
            alertCallstacks = new CallstackList();
            CaptureCallstack = CaptureAlertCallstack;
            if (latestNormalCallstack != null)
            {
                alertCallstacks.AddCallstack(latestNormalCallstack);
                latestNormalCallstack = null;
            }
            CaptureCallstack();
            SetDelayBetweenCaptures(alertCaptureRate);
            alertTimer.Set(alertMaxTimeMs);
        }

        /// <summary>
        /// Cancels the timer first so it cannot fire after leaving alert mode. The collected list
        /// is handed to the dump and the reference dropped, so the next alert builds a fresh list
        /// and the handler keeps this one.
        /// </summary>
        private void DoSetNormalCaptureRate()
        {
            if (!isAlert)
            {
                return;
            }
            alertTimer.Cancel();
            if (alertCallstacks?.Count > 0)
            {
                DumpCallstacks(alertCallstacks, alertComment);
            }
            Logger.Debug("Set normal capture rate");
            isAlert = false;
            alertCallstacks = null;
            CaptureCallstack = CaptureNormalCallstack;
            SetDelayBetweenCaptures(normalCaptureRate);
        }

        private void SetDelayBetweenCaptures(int captureRate)
        {
            // Turns captures per second into milliseconds by integer division: a rate of 20 gives
            // 50 ms, 3 gives 333 ms, and any rate above 1000 gives 0; the rate must be positive.
            delayBetweenCapturesMs = 1000 / captureRate;
        }

        /// <summary>
        /// Forces a return to normal mode once alert mode has lasted alertMaxTimeMs, dumping what
        /// was collected.
        /// </summary>
        private void OnAlertTimer()
        {
            Logger.Debug($"Alert state continuing more than {alertMaxTimeMs}ms");
            DoSetNormalCaptureRate();
        }

        private void CaptureNormalCallstack()
        {
            // A capture that fails because the process ended stores null, so a following alert
            // starts without a seed stack.
            latestNormalCallstack = GetCallstack(1);
        }

        /// <summary>
        /// Returns quietly when no alert list exists; each stack gets the next 1-based position in
        /// the list as its index, plus the alert comment.
        /// </summary>
        private void CaptureAlertCallstack()
        {
            if (alertCallstacks == null)
            {
                return;
            }
            var callstack = GetCallstack(alertCallstacks.Count + 1, alertComment);
            if (callstack != null)
            {
                alertCallstacks.AddCallstack(callstack);
            }
        }

        /// <summary>
        /// Returns null when the walker reports that the process has finished. On success the index
        /// goes into the CallstackIndex parameter and a non-empty comment into Comment.
        /// </summary>
        private ICallstack GetCallstack(int index, string comment = null)
        {
            ICallstack callstack;
            Stopwatch sw = null;
            if (DisplayDebugInfo)
            {
                sw = Stopwatch.StartNew();
            }
            try
            {
                callstack = stackWalker.GetThreadCallstack(threadId);
            }
            catch (ProcessFinishedException)
            {
                return null;
            }
            finally
            {
                if (DisplayDebugInfo)
                {
                    // ReSharper disable once PossibleNullReferenceException
                    sw.Stop();
                }
            }

            callstack.Parameters.SetIntegerValue("CallstackIndex", index);
            if (!string.IsNullOrEmpty(comment))
            {
                callstack.Parameters.SetStringValue("Comment", comment);
            }

            if (DisplayDebugInfo)
            {
                Logger.Debug($"Callstack {index} for thread Id{callstack.SourceThreadId} with {callstack.Frames.Count} frames captured in " +
                    $"{sw.Elapsed.ToStringRounded()}");
                if (stackWalker.Options.CollectInternalDebugInfo)
                {
                    var debug = stackWalker.DebugPrint();
                    if (!string.IsNullOrWhiteSpace(debug))
                    {
                        Logger.Debug("\n" + debug + "\n");
                    }
                }
            }

            return callstack;
        }

        /// <summary>
        /// Raises the event on a thread-pool task so slow handlers don't hold up the capture loop;
        /// handler exceptions are logged because nothing awaits the task.
        /// </summary>
        private void DumpCallstacks(ICallstackList callstacks, string comment)
        {
            Task.Run(() =>
            {
                try
                {
                    DumpCallstacksEvent?.Invoke(this, new DumpCallstacksEventEventArgs(callstacks, comment));
                }
                catch(Exception e)
                {
                    Logger.Error(e);
                }
            });
        }

        #endregion

        /// <summary>
        /// Releases only the wait handles and the timer; the worker thread is ended by StopCapture.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                terminateEvent.Dispose();
                isTerminatedEvent.Dispose();
                captureRateChangeEvent.Dispose();
                alertTimer.Dispose();
            }
        }
    }
}
