/*
 * Times a drag operation as a state machine and reports its phases to analytics. DragBegin starts
 * the clock. One of DragComponent, DragHarness or DragSelection then fixes the scope and reports
 * the Begin time. Any number of DragProgressBegin/DragProgressEnd pairs are timed one by one,
 * DragFinishing reports the longest of them, and DragEnd reports the Finishing time and a General
 * total. Nested DragBegin/DragEnd pairs are counted in dragCount, and only the outermost pair
 * starts and ends tracking. A call in an unexpected state logs an error and resets everything to
 * Idle.
 */
using System;
using System.Diagnostics;
using NLog;
using RT_AnalyticsSch;
using Melnotro.Sch.Base.Extensions;

namespace Melnotro.Sch.Core.Performance
{
    public class FeatureTracker: IFeatureTracker
    {
        /// <summary>
        /// Idle before any drag, Begin after DragBegin, Initialized once a scope is set and between
        /// progress steps, InProgress inside a step, Finishing after DragFinishing.
        /// </summary>
        private enum TrackingState
        {
            Idle,
            Begin,
            Initialized,
            InProgress,
            Finishing
        }
        
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string ScopeSelection = "Sch.DragSelection";
        private const string ScopePart = "Sch.DragPart";
        private const string ScopeHarness = "Sch.DragHarness";
        private const string FeatureBegin = "Begin";
        private const string FeatureInProgress = "InProgress";
        private const string FeatureFinishing = "Finishing";
        private const string FeatureGeneral = "General";
        
        private readonly Stopwatch stopwatch = new Stopwatch();

        private int dragCount;
        private TrackingState trackingState;
        private string currentScope;

        /// <summary>
        /// progressCount and progressTimeSpan cover only the progress steps that processed a
        /// message; progressMaxTimeSpan holds the longest of those steps.
        /// </summary>
        private int progressCount;
        private TimeSpan progressTimeSpan;
        private TimeSpan progressMaxTimeSpan;

        /// <summary>
        /// General total is the Begin time plus the average progress step plus the Finishing time,
        /// e.g. 20 ms + (10 + 30) / 2 ms + 5 ms = 45 ms; gaps between steps are not counted.
        /// </summary>
        private TimeSpan totalTimeSpan;

        private void Reset()
        {
            stopwatch.Stop();
            
            dragCount = 0;
            trackingState = TrackingState.Idle;
            currentScope = null;

            progressCount = 0;
            progressTimeSpan = TimeSpan.Zero;
            progressMaxTimeSpan = TimeSpan.Zero;

            totalTimeSpan = TimeSpan.Zero;
        }

        public void DragBegin()
        {
            // A repeated DragBegin is allowed only while no scope is set yet; in any later state
            // it is logged as an error and tracking resets.
            if (!trackingState.OneOf(TrackingState.Idle, TrackingState.Begin))
            {
                Logger.Error(AnalyticsUtils.MessagePrefix + " Tracking begin called from running process");
                Reset();
                return;
            }

            // Only the first of nested begins restarts the clock, e.g. two DragBegin calls need
            // two DragEnd calls before anything is reported.
            if (++dragCount != 1)
            {
                return;
            }
            
            stopwatch.Restart();
            trackingState = TrackingState.Begin;
        }

        private void SetupScope(string scopeToSet)
        {
            if (trackingState != TrackingState.Begin)
            {
                Logger.Error(AnalyticsUtils.MessagePrefix + " " + scopeToSet + $" scope setup called from state: {trackingState}");
                Reset();
                return;
            }

            currentScope = scopeToSet;
            
            // The clock has run since DragBegin, so this elapsed time is the Begin phase.
            totalTimeSpan += stopwatch.Elapsed;
            
            AnalyticsUtils.TrackTime(currentScope, FeatureBegin, stopwatch.Elapsed);
            
            trackingState = TrackingState.Initialized;
            progressCount = 0;
            progressTimeSpan = TimeSpan.Zero;

            stopwatch.Restart();
        }
        
        public void DragComponent()
        {
            SetupScope(ScopePart);
        }

        public void DragHarness()
        {
            SetupScope(ScopeHarness);
        }
        
        public void DragSelection()
        {
            SetupScope(ScopeSelection);
        }
        
        public void DragProgressBegin()
        {
            // Outside a drag or before a scope is set, the call is silently ignored rather than
            // treated as an error.
            if (!InDrag() || currentScope == null)
            {
                return;
            }
            
            if (trackingState != TrackingState.Initialized || currentScope == null)
            {
                Logger.Error(AnalyticsUtils.MessagePrefix + $" Tracking progress begin called from state: {trackingState} and scope: {currentScope ?? "unknown"}");
                Reset();
                return;
            }
            trackingState = TrackingState.InProgress;
            
            stopwatch.Restart();
        }

        public void DragProgressEnd(bool argMsgProcessed)
        {
            // Also ignored after DragFinishing, so a late progress end does not reset a drag that
            // is finishing.
            if (!InDrag() || currentScope == null || trackingState == TrackingState.Finishing)
            {
                return;
            }
            
            if (trackingState != TrackingState.InProgress || currentScope == null)
            {
                Logger.Error(AnalyticsUtils.MessagePrefix + $" Tracking progress end called from state: {trackingState} and scope: {currentScope ?? "unknown"}");
                Reset();
                return;
            }
            stopwatch.Stop();
            trackingState = TrackingState.Initialized;

            // Steps that processed no message are timed but left out of the count, the sum and the
            // maximum.
            if (argMsgProcessed)
            {
                var elapsed = stopwatch.Elapsed;

                ++progressCount;
                progressTimeSpan += elapsed;
                if (elapsed > progressMaxTimeSpan)
                {
                    progressMaxTimeSpan = elapsed;
                }
            }
        }

        public void DragFinishing()
        {
            // An open progress step is closed and counted as processed before finishing.
            if (trackingState == TrackingState.InProgress && currentScope != null)
            {
                DragProgressEnd(true);
            }

            if (trackingState != TrackingState.Initialized || currentScope == null)
            {
                Logger.Error(AnalyticsUtils.MessagePrefix + $" Tracking finishing called from state: {trackingState} and scope: {currentScope ?? "unknown"}");
                Reset();
                return;           
            }

            string message;
            if (progressCount > 0)
            {
                // Only the maximum step goes to analytics, with logging turned off; the average,
                // total and count appear in the log line instead.
                AnalyticsUtils.TrackTime(currentScope, FeatureInProgress, progressMaxTimeSpan, false);
            
                var avgProgressMs = progressTimeSpan.TotalMilliseconds / progressCount;
                var avgProgressTs = TimeSpan.FromMilliseconds(avgProgressMs);
                // The average of the steps, not their sum, is added to the General total.
                totalTimeSpan += avgProgressTs;

                message = $"{currentScope}.{FeatureInProgress} avg: {avgProgressMs:0} ms, max: {progressMaxTimeSpan.TotalMilliseconds:0} ms, total: {progressTimeSpan.TotalMilliseconds:0} ms, count: {progressCount}";
            }
            else
            {
                // With no counted steps progressTimeSpan is still zero, so this logs 0 ms.
                message = $"{currentScope}.{FeatureInProgress} {progressTimeSpan.TotalMilliseconds:0} ms";
            }

            AnalyticsUtils.LogMessage(message);

            // From here the clock measures the Finishing phase up to DragEnd.
            stopwatch.Restart();
            trackingState = TrackingState.Finishing;
        }

        public void DragEnd()
        {
            // DragEnd is accepted right after DragBegin, before any scope is set, or after
            // DragFinishing.
            if (trackingState != TrackingState.Begin)
            {
                if (trackingState != TrackingState.Finishing || currentScope == null)
                {
                    Logger.Error(AnalyticsUtils.MessagePrefix + $" Tracking end called from state: {trackingState} and scope: {currentScope ?? "unknown"}");
                    Reset();
                    return;
                }
            }

            if (--dragCount < 0)
            {
                Logger.Error(AnalyticsUtils.MessagePrefix + " Tracking end called too many times");
                Reset();
                return;
            }

            if (dragCount == 0)
            {
                // A drag that never got a scope is reset without reporting anything.
                if (trackingState != TrackingState.Begin)
                {
                    var elapsed = stopwatch.Elapsed;
                    
                    totalTimeSpan += elapsed;

                    AnalyticsUtils.TrackTime(currentScope, FeatureFinishing, elapsed);
                    AnalyticsUtils.TrackTime(currentScope, FeatureGeneral, totalTimeSpan);
                }
                Reset();
            }
        }

        public bool InDrag()
        {
            return dragCount > 0;
        }
    }
}
