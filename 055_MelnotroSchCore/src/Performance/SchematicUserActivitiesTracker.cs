/*
 * Times one schematic editing activity at a time and reports it to analytics under scope SCH,
 * using the activity name plus .Time as the feature name. A start method picks the activity name
 * and starts a fresh stopwatch, but it is ignored while an activity is already being timed.
 * PlaceModifyEnd reports the elapsed time if an activity was running and then clears the state.
 */
using System.Diagnostics;
using RT_AnalyticsSch;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Performance
{
    public class SchematicUserActivitiesTracker : ISchematicUserActivitiesTracker
    {
        /// <summary>
        /// Replaced by a newly started stopwatch on each accepted start; an empty currentScope
        /// means nothing is being tracked.
        /// </summary>
        private Stopwatch stopWatch = new Stopwatch();
        private string currentScope = string.Empty;

        private const string Scope = "SCH";
        private const string Time = "Time";
        
        private const string WirePlace = "WirePlace";
        private const string MoveOrModifyWire = "MoveOrModifyWire";
        private const string NetLabelsPlacedOrModifiedOrMoved = "NetLabelsPlacedOrModifiedOrMoved";
        private const string BusPlacedOrModifiedOrMoved = "BusPlacedOrModifiedOrMoved";
        private const string HarnessPlacedOrModifiedOrMoved = "HarnessPlacedOrModifiedOrMoved";
        private const string PowerPortPlacedOrModifiedOrMoved = "PowerPortPlacedOrModifiedOrMoved";
        private const string PortOrOffSheetConnectorPlacedOrModifiedOrMoved = "PortOrOffSheetConnectorPlacedOrModifiedOrMoved";
        
        public void PlaceWire()
        {
            StartTrack(WirePlace);
        }

        public void ModifyWire()
        {
            StartTrack(MoveOrModifyWire);
        }

        public void PlaceModifyNetLabel()
        {
            StartTrack(NetLabelsPlacedOrModifiedOrMoved);
        }

        public void PlaceModifyBus()
        {
            StartTrack(BusPlacedOrModifiedOrMoved);
        }

        public void PlaceModifyHarness()
        {
            StartTrack(HarnessPlacedOrModifiedOrMoved);
        }

        public void PlaceModifyPowerPort()
        {
            StartTrack(PowerPortPlacedOrModifiedOrMoved);
        }

        public void PlaceModifyPortOffSheet()
        {
            StartTrack(PortOrOffSheetConnectorPlacedOrModifiedOrMoved);
        }

        /// <summary>
        /// Several ids share one activity, e.g. eBus and eBusEntry both map to the bus activity;
        /// any other id returns false and starts nothing.
        /// </summary>
        public bool PlaceModifyStart(int objectId)
        {
            switch ((TObjectId) objectId)
            {
                case TObjectId.eWire:
                    // A wire found here is counted as a move or modify; the WirePlace activity is
                    // reached only through PlaceWire.
                    ModifyWire();
                    break;
                case TObjectId.eNetLabel:
                    PlaceModifyNetLabel();
                    break;
                case TObjectId.eBus:
                case TObjectId.eBusEntry:
                    PlaceModifyBus();
                    break;
                case TObjectId.eSignalHarness:
                case TObjectId.eSignalHarnessConnector:
                case TObjectId.eHarnessEntry:
                    PlaceModifyHarness();
                    break;
                case TObjectId.ePowerObject:
                    PlaceModifyPowerPort();
                    break;
                case TObjectId.ePort:
                case TObjectId.eCrossSheetConnector:
                    PlaceModifyPortOffSheet();
                    break;
                default:
                    return false;
            }

            return true;
        }

        public void PlaceModifyEnd()
        {
            if (IsTracking())
            {
                var elapsed = stopWatch.Elapsed;
                // E.g. a timed net label edit is reported and logged as feature
                // NetLabelsPlacedOrModifiedOrMoved.Time under scope SCH.
                AnalyticsUtils.TrackTime(Scope, currentScope + "." + Time, elapsed, true);
            }
            
            // Runs even when nothing was tracked, so an unmatched end just clears the state and
            // the next start is accepted.
            stopWatch.Stop();
            currentScope = string.Empty;
        }
        
        private bool IsTracking()
        {
            return stopWatch.IsRunning && !string.IsNullOrEmpty(currentScope);
        }

        private void StartTrack(string scope)
        {
            // The first activity wins: a start during a running activity leaves its name and clock
            // unchanged.
            if (IsTracking())
            {
                return;
            }

            currentScope = scope;
            stopWatch = Stopwatch.StartNew();
        }
    }
}
