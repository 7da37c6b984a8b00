/*
 * Measures how long select and deselect operations take and reports them to analytics. Begin and
 * end calls can nest, and counters make only the outermost begin start a stopwatch and only the
 * matching end report it. A deselect inside a selection pauses the selection stopwatch, and
 * interactive phases pause both stopwatches and the overall logger. Scopes reported through
 * SetSelectionScope rise to the highest value seen during the running operation, and the panel
 * state and scope become part of the reported feature name.
 */
using System.Diagnostics;
using RT_AnalyticsSch;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Performance
{
    public class SelectionTracker : ISelectionTracker
    {
        private const string ScopeName = "Sch.Selection";
        private readonly Stopwatch selectStopwatch = new Stopwatch();
        private readonly Stopwatch deselectStopwatch = new Stopwatch();
        /// <summary>
        /// Measures a whole selection and supplies the per-object time sent under "SCH" for
        /// component selections.
        /// </summary>
        private AbstractLogger totalLogger = new AbstractLogger(string.Empty);

        private TSelectionScope selectScope;
        private TSelectionScope deselectScope;
        private int selectionCount;
        private int deselectCount;
        private int interactiveCount;
        private int objectId;
        /// <summary>
        /// Shared by selection and deselection: an outermost DeselectBegin inside a selection
        /// overwrites the value captured by SelectBegin.
        /// </summary>
        private bool isPropertiesPanelOn;

        public void SetSelectionScope(TSelectionScope argScope)
        {
            // A running deselection takes priority over a selection; the scope only rises by enum
            // order, and calls made outside both operations are ignored.
            if (deselectCount > 0)
            {
                if (deselectScope < argScope)
                {
                    deselectScope = argScope;
                }
            }
            else if (selectionCount > 0)
            {
                if (selectScope < argScope)
                {
                    selectScope = argScope;
                }
            }
        }

        public void SetObjectScope(int argObjectId)
        {
            objectId = argObjectId;
        }

        public void DeselectBegin()
        {
            // Only the outermost call resets the stopwatch, scope and panel state; nested calls
            // just raise the count.
            if (++deselectCount == 1)
            {
                deselectStopwatch.Restart();
                deselectScope = TSelectionScope.eUnknown;
                isPropertiesPanelOn = DXP.Utils.IsPropertiesPanelOpen();
                if (InSelection())
                {
                    // Paused so that deselection time is not counted in the surrounding selection,
                    // and resumed in DeselectEnd.
                    selectStopwatch.Stop();
                }
            }
        }

        public void DeselectEnd()
        {
            if (--deselectCount == 0)
            {
                TrackTime(false);
                if (InSelection())
                {
                    selectStopwatch.Start();
                }
            }
        }

        public void InteractiveBegin()
        {
            if (++interactiveCount == 1)
            {
                if (InSelection())
                {
                    selectStopwatch.Stop();
                }

                if (InDeselection())
                {
                    deselectStopwatch.Stop();
                }

                totalLogger.Pause();
            }
        }

        public void InteractiveEnd()
        {
            if (--interactiveCount == 0)
            {
                if (InSelection())
                {
                    selectStopwatch.Start();
                }

                if (deselectCount > 0)
                {
                    deselectStopwatch.Start();
                }
                totalLogger.Resume();
            }
        }

        public void SelectBegin()
        {
            // BeginLog runs on every call, nested or not, before the outermost check.
            totalLogger.BeginLog();
            if (++selectionCount == 1)
            {
                selectStopwatch.Restart();
                selectScope = TSelectionScope.eUnknown;
                // Clears any object id set before the selection started.
                objectId = (int) TObjectId.eInvalid;
                isPropertiesPanelOn = DXP.Utils.IsPropertiesPanelOpen();
            }
        }

        public void SelectEnd()
        {
            if (--selectionCount == 0)
            {
                TrackTime(true);

                if (totalLogger.EndLog())
                {
                    if (selectScope == TSelectionScope.eComponent && objectId != (int) TObjectId.eInvalid)
                    {
                        // Drops the first character of the TObjectId name, giving a key of the
                        // form "Selection.PropertiesPanelOff.<name>.Time".
                        var schObjectTypeId = ((TObjectId) objectId).ToString().Substring(1);
                        AnalyticsUtils.TrackTime("SCH", $"Selection.{GetPropertiesPanelState()}{schObjectTypeId}.Time", totalLogger.Elapsed);
                    }

                    // The logger is reset only when EndLog returns true.
                    totalLogger.Reset();
                }
            }
        }

        private bool InSelection()
        {
            return selectionCount > 0;
        }

        private bool InDeselection()
        {
            return deselectCount > 0;
        }

        private void TrackTime(bool selected)
        {
            Stopwatch stopwatch;
            TSelectionScope scope;
            if (selected)
            {
                selectStopwatch.Stop();
                stopwatch = selectStopwatch;
                scope = selectScope;
            }
            else
            {
                deselectStopwatch.Stop();
                stopwatch = deselectStopwatch;
                scope = deselectScope;
            }

            // A scope still at eUnknown means no SetSelectionScope call arrived during the
            // operation, so the stopped time is discarded.
            if (scope == TSelectionScope.eUnknown)
            {
                return;
            }

            AnalyticsUtils.TrackTime(ScopeName, GetFeature(selected, scope), stopwatch.Elapsed);
        }

        private string GetFeature(bool select, TSelectionScope scope)
        {
            // Drops the one-character prefix of the enum name, e.g. "eComponent" becomes
            // "Component".
            return $"{(select ? "Select." : "Deselect.")}{GetPropertiesPanelState()}{scope.ToString().Substring(1)}";
        }

        private string GetPropertiesPanelState()
        {
            if (isPropertiesPanelOn)
            {
                return "PropertiesPanelOn.";
            }

            return "PropertiesPanelOff.";
        }
    }
}
