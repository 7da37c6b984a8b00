/*
 * Maintains a document's current selection and passes changes on to the view, the log and optional
 * analytics. Selected objects live in an ordered list that drives selection flags, counts,
 * indexing and the centre point. A separate set records what was picked, even after a child drops
 * out of the list because its group was added. BeginUpdate and EndUpdate nest: while an update is
 * open, changes are queued, and the outermost EndUpdate repaints the difference from the snapshot
 * taken at the first BeginUpdate, sends the queued notifications, then logs and tracks the result.
 * Outside an update each change is repainted and notified at once.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.DataModel.Utils.RecordReplayTool;
using Basic;
using NLog;
using rt_basic;
using SCHInterfaces;
using System.Text;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class SelectedObjects : ISelectedObjects
    {
        /// <summary>
        /// Sentinel written to both centre coordinates when nothing is selected, so
        /// GetStateCentrePoint returns (-1, -1) for an empty selection.
        /// </summary>
        private const int InvalidCentrePointCoord = -1;


        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ISchDocument document;
        /// <summary>
        /// Copy of sortedList taken by the outermost BeginUpdate; compared with sortedList at the
        /// end of the update to find what to repaint, and read by TrackSelection to tell that a
        /// selection has just become empty.
        /// </summary>
        private readonly List<IGraphicalObject> oldSelection;

        /// <summary>
        /// Objects whose selection flag changed while an update was open, in order of change; sent
        /// and emptied by NotifyBatchChangedSelections.
        /// </summary>
        private readonly List<IGraphicalObject> changedSelections;
        /// <summary>
        /// The selection in the order objects were added; each object in it has its selection flag
        /// set, and Count, At, GetState and the centre point read it.
        /// </summary>
        private readonly List<IGraphicalObject> sortedList;

        // Keeps the selection status,  as for IGraphicalObject::Get_IsSelected returns False if the owner of object is a group
        private readonly HashSet<IGraphicalObject> selectedList;
        private readonly RT_AnalyticsSch.ISelectionTracker selectionTracker;
        private readonly RT_AnalyticsSch.ISchematicUserActivitiesTracker schematicUserActivitiesTracker;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means changes are repainted and notified
        /// immediately.
        /// </summary>
        private int updateCount;
        /// <summary>
        /// When set, the cached centrePoint is stale and GetStateCentrePoint recomputes it on the
        /// next read.
        /// </summary>
        private bool centreIsDirty;
        private TLocation centrePoint;
        /// <summary>
        /// Makes the next flush send a null selection-changed notification if no queued object was
        /// notified.
        /// </summary>
        private bool forceSelectionChangedNotify;
        /// <summary>
        /// True while an analytics place/modify session started by TrackSelection is open.
        /// </summary>
        private bool isTracking;


        /// <summary>
        /// Trackers stay null when no analytics service is registered; Clear then skips
        /// selection tracking.
        /// </summary>
        public SelectedObjects(ISchDocument document)
        {
            this.document = document;
            updateCount = 0;
            oldSelection = new List<IGraphicalObject>();
            sortedList = new List<IGraphicalObject>();
            changedSelections = new List<IGraphicalObject>();
            // Starts with the (-1, -1) sentinel and a clean flag, so a new empty selection reports
            // the sentinel without any calculation.
            InvalidateCentrePoint();
            centreIsDirty = false;
            forceSelectionChangedNotify = false;
            selectedList = new HashSet<IGraphicalObject>();

            // In this case, the tracker will not be null because the object is created in the DISPLAY MODE
            var analyticsSch = IoCProvider.ResolveOptional<RT_AnalyticsSch.IAnalyticsSch>();
            if (analyticsSch != null)
            {
                selectionTracker = analyticsSch.SelectionTracker();
                schematicUserActivitiesTracker = analyticsSch.SchematicUserActivitiesTracker();
            }
        }


        private void InvalidateCentrePoint()
        {
            centrePoint.X = InvalidCentrePointCoord;
            centrePoint.Y = InvalidCentrePointCoord;
        }

        /// <summary>
        /// Only the outermost call snapshots the list, so nested updates are compared against the
        /// state before the whole batch.
        /// </summary>
        public void BeginUpdate()
        {
            if (updateCount == 0)
            {
                oldSelection.Clear();
                oldSelection.AddRange(sortedList);
            }

            updateCount++;
        }

        /// <summary>
        /// The decrement stops at zero, so an unmatched call cannot make the count negative; it
        /// still flushes, because the count is zero afterwards.
        /// </summary>
        public void EndUpdate()
        {
            if (updateCount > 0)
            {
                updateCount--;
            }

            if (updateCount == 0)
            {
                InvalidateUpdatedObjects();
                NotifyBatchChangedSelections();
                LogSelection();
                TrackSelection();
            }
        }

        /// <summary>
        /// Repaints the symmetric difference of the snapshot and the current list, that is the
        /// objects added and the objects removed during the update: snapshot {A, B} and list {B, C}
        /// give A and C.
        /// </summary>
        private void InvalidateUpdatedObjects()
        {
            var addedSet = new HashSet<IGraphicalObject>(sortedList);
            addedSet.ExceptWith(oldSelection);
            var removedSet = new HashSet<IGraphicalObject>(oldSelection);
            removedSet.ExceptWith(sortedList);
            var groupSymbolObjects = new TObjectSet(
               ObjectConsts.eSheetSymbol_Object, ObjectConsts.eCompile_Mask, ObjectConsts.eSignalHarness_Object, ObjectConsts.eCrossSheetConnector_Object);
            // An object inside a container is repainted through that container, unless the
            // container is a sheet symbol, compile mask, signal harness or cross sheet connector;
            // then the object itself is repainted, as is one with no graphical container.
            foreach (var g in addedSet.Concat(removedSet))
            {
                var containerGo = g.GetState_GraphicalContainer();
                if (containerGo != null && !groupSymbolObjects.ContainsValue(containerGo.GetState_ObjectId()))
                {
                    containerGo.GraphicallyInvalidate();
                }
                else
                {
                    g.GraphicallyInvalidate();
                }
            }
        }

        /// <summary>
        /// The per-object notifications are bracketed by begin/end update and fast cross-select
        /// calls on the view notifier.
        /// </summary>
        private void NotifyBatchChangedSelections()
        {
            var vNotifier = document.GetState_ViewNotifier();
            vNotifier.Notify_BeginUpdate();
            vNotifier.Notify_BatchFastCrossSelectBegin();
            foreach (var item in changedSelections)
            {
                vNotifier.Notify_SelectionChanged(item);
                forceSelectionChangedNotify = false;
            }

            changedSelections.Clear();

            // A forced notification goes out only when no queued object was notified, since each
            // queued notification clears the flag first.
            if (forceSelectionChangedNotify)
            {
                vNotifier.Notify_SelectionChanged(null);
                forceSelectionChangedNotify = false;
            }

            vNotifier.Notify_BatchFastCrossSelectEnd();
            vNotifier.Notify_EndUpdate();
        }

        public void SingleObject(IGraphicalObject g)
        {
            Clear();
            Add(g);
        }

        /// <summary>
        /// Returns without effect for a null object, one outside a container or outside this
        /// document, one already selected directly or through its owner group, a non-selectable
        /// type, a child of a sheet entry, one not editable in the current view, and one the
        /// document's selection filter refuses.
        /// </summary>
        public void Add(IGraphicalObject g)
        {
            var doc = g?.GetOwnerDocumentExt();
            if (doc == null || 
                !g.GetState_IsInContainer() ||
                !ReferenceEquals(doc, document) ||
                IncludesObjOrOwnerGroup(g)
                || Consts.cNonSelectableObjects.Contains(g.GetState_ObjectId())
                || g.GetState_Container().GetState_ObjectId() == ObjectConsts.eSheetEntry_Object
                || !doc.IsEditableInCurrentView(g)
                || !IsSelectionAllowed(g))
            {
                return;
            }

            // The set gets the object before the list is adjusted below, and the pruning touches
            // only the list.
            selectedList.Add(g);
            
            RecordReplayToolUtils.AddRecord("SELECTED", g);
            MarkCentrePointAsDirty();

            // for faster removal of all siblings, go backwards down the list while checking
            if(g.ObjectsCount() != 0)
            {
                // Adding a container deselects its direct children already in the list; walking
                // from the end lets RemoveAt run without skipping the element that shifts into the
                // freed index. Those children stay in selectedList.
                for (int i = sortedList.Count - 1; i >= 0; i--)
                {
                    if (sortedList[i]?.GetState_Container() != null
                        && ReferenceEquals(sortedList[i].GetState_Container(), g))
                    {
                        sortedList[i].SetState_SelectionFlag(false);
                        if (updateCount == 0)
                        {
                            sortedList[i].GraphicallyInvalidate();
                            doc.GetState_ViewNotifier().Notify_SelectionChanged(sortedList[i]);
                        }
                        else
                        {
                            changedSelections.Add(sortedList[i]);
                        }

                        sortedList.RemoveAt(i);
                    }
                }
            }

            sortedList.Add(g);
            g.SetState_SelectionFlag(true);

            // Outside an update the change is shown and reported at once; inside one it is queued
            // for EndUpdate.
            if (updateCount == 0)
            {
                g.GraphicallyInvalidate();
                doc.GetState_ViewNotifier().Notify_SelectionChanged(g);
                LogSelection();
                TrackSelection();
            }
            else
            {
                changedSelections.Add(g);
            }
        }

        /// <summary>
        /// Drops the object from the list and clears its flag; parameter objects are not repainted
        /// here but are still notified. selectedList is left unchanged.
        /// </summary>
        private void DeleteItem(IGraphicalObject g)
        {
            MarkCentrePointAsDirty();
            sortedList.Remove(g);
            g.SetState_SelectionFlag(false);
            if (updateCount == 0)
            {
                if (g.GetState_ObjectId() != ObjectConsts.eParameter_Object)
                {
                    g.GraphicallyInvalidate();
                }

                document.GetState_ViewNotifier().Notify_SelectionChanged(g);
                LogSelection();
                TrackSelection();
            }
            else
            {
                changedSelections.Add(g);
            }
        }

        private void LogSelection()
        {
            if (sortedList.Count == 0)
            {
                Logger.Info("Selection cleared");
                return;
            }

            // Capacity allows ten characters per id plus the header, and the trailing ", " is cut
            // after the loop, so ids 7 and 9 log "Selection changed (2): 7, 9".
            var sb = new StringBuilder(10 * sortedList.Count + 40);
            sb.Append("Selection changed (");
            sb.Append(sortedList.Count);
            sb.Append("): ");
            foreach (var element in sortedList)
            {
                sb.Append(element.GetState_UniqueId());
                sb.Append(", ");
            }

            sb.Length -= 2;
            Logger.Info(sb);
        }

        /// <summary>
        /// Behaviour for tracking analytics place/modify actions while interacting with selected objects
        /// The tracking session starts when the place/modify operation is begun and ends when  the selection is cleared
        /// In the case of the selection being a non-trackable object like, a group for example, the tracking session won't begin
        /// </summary>
        private void TrackSelection()
        {
            // A session ends when the selection has become empty and the last update snapshot was
            // not empty.
            if (isTracking && oldSelection.Count > 0 && selectedList.Count == 0)
            {
                isTracking = false;
                schematicUserActivitiesTracker?.PlaceModifyEnd();
            }

            if (selectedList.Count == 0)
            {
                return;
            }

            // Only the first selected item is relevant for the analytics.
            var objectId = selectedList.First().GetState_ObjectId();

            // Is not a place/modify, its just a selection
            if(selectedList.Count > 1 && selectedList.Any(g => objectId != g.GetState_ObjectId()))
            {
                // A multi-selection of mixed types counts as a plain selection and closes any open
                // session.
                if (isTracking)
                {
                    isTracking = false;
                    schematicUserActivitiesTracker?.PlaceModifyEnd();
                }

                return;
            }

            // A single object, or several of one type, starts a session for that type; isTracking
            // stays false when there is no tracker or the start returns false.
            isTracking = schematicUserActivitiesTracker?.PlaceModifyStart((int)objectId) ?? false;
        }

        /// <summary>
        /// The list and the set are checked separately, since an object can remain in the set after
        /// its group has taken its place in the list.
        /// </summary>
        public void Delete(IGraphicalObject g)
        {
            if (sortedList.Contains(g))
            {
                DeleteItem(g);
            }

            if (selectedList.Contains(g))
            {
                selectedList.Remove(g);
                RecordReplayToolUtils.AddRecord("DESELECTED", g);
            }
        }

        public bool Includes(IGraphicalObject g)
        {
            return sortedList.Contains(g);
        }

        /// <summary>
        /// Only the direct container is checked, not containers further up.
        /// </summary>
        public bool IncludesObjOrOwnerGroup(IGraphicalObject g)
        {
            return Includes(g) || Includes(g?.GetState_Container() as IGraphicalObject);
        }

        public void Clear()
        {
            // Analytics calls bracket the whole clear, and the outer finally closes the deselect
            // bracket and updates tracking even if clearing throws.
            selectionTracker?.DeselectBegin();
            selectionTracker?.SetSelectionScope(RT_AnalyticsSch.TSelectionScope.PrimitivesAndSubPrimitives);
            try
            {
                foreach (var item in selectedList)
                {
                    RecordReplayToolUtils.AddRecord("DESELECTED", item);
                }

                selectedList.Clear();
                MarkCentrePointAsDirty();

                BeginUpdate();
                try
                {
                    // Above 50 objects the flags are cleared and queued in bulk, skipping
                    // DeleteItem's per-item work; the return still runs EndUpdate in the finally.
                    if (sortedList.Count > 50)
                    {
                        foreach (var i in sortedList)
                        {
                            i.SetState_SelectionFlag(false);
                            changedSelections.Add(i);
                        }

                        sortedList.Clear();
                        return;
                    }

                    //Deleting the objects one by one in reverse order because otherwise there will be performance impact with large selections
                    while (sortedList.Count > 0)
                    {
                        // Inside the update DeleteItem only queues the object; repainting and
                        // notification happen in EndUpdate.
                        DeleteItem(sortedList[sortedList.Count - 1]);
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }
            finally
            {
                selectionTracker?.DeselectEnd();
                TrackSelection();
            }
        }

        public int Count()
        {
            return sortedList.Count;
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public IGraphicalObject? At(int index)
        {
            if (index >= 0 && index < sortedList.Count)
            {
                return sortedList[index];
            }

            return null;
        }

        public void GetState(RT_SafeInterfaceList.ISafeInterfaceList list)
        {
            list.Clear_ISafeInterfaceList();
            foreach (var item in sortedList)
            {
                list.Add_ISafeInterfaceList(item);
            }
        }

        /// <summary>
        /// Returns the Basic::TSchKeyboardCursorType matching with units in selection list.
        /// </summary>
        public int GetState_AppropriateCursor(int x, int y, IHitTestResult hitTestObj)
        {
            using var hr = new ComWrapper<IHitTestResult>(hitTestObj);

            // With more than ten selected objects no hit testing is done and 0 is returned.
            if (Count() > 10)
            {
                return 0;
            }

            {
                var limit = Count();
                // The first selected object, in list order, whose hit-test result maps to a
                // non-zero cursor decides the cursor.
                for (int i = 0; i < limit; i++)
                {
                    THitTestResult result = hr.Value.GetState_HitTestResult(At(i), x, y);
                    var cursor = result.HitTestResultToCursor();
                    if (cursor != 0)
                    {
                        return cursor;
                    }
                }
            }

            return 0;
        }

        public void MarkCentrePointAsDirty()
        {
            centreIsDirty = true;
        }

        /// <summary>
        /// Recomputed only when marked dirty: the centre of the bounding rectangle of all selected
        /// objects and their children, using integer division.
        /// </summary>
        public TLocation GetStateCentrePoint()
        {
            if (centreIsDirty)
            {
                if (sortedList.Count > 0)
                {
                    TCoordRect r = new BrAllSelectedObjectsAndTheirChildrenForPainting(document).Calculate();
                    centrePoint.X = (r.x1 + r.x2) / 2;
                    centrePoint.Y = (r.y1 + r.y2) / 2;

                    // Snapping subtracts the remainder, so 1234 with grid 100 becomes 1200;
                    // because the C# remainder keeps the sign, -1234 becomes -1200, moving toward
                    // zero.
                    if (document.GetState_SnapGridOn())
                    {
                        centrePoint.X -= centrePoint.X % document.GetState_SnapGridSize();
                        centrePoint.Y -= centrePoint.Y % document.GetState_SnapGridSize();
                    }
                }
                else
                {
                    InvalidateCentrePoint();
                }

                centreIsDirty = false;
            }

            return centrePoint;
        }

        public bool IsSelectionAllowed(IGraphicalObject g)
        {
            return document.GetState_SelectionFilter().IsSelectionAllowed(g);
        }

        /// <summary>
        /// The flag is used up by the next flush in NotifyBatchChangedSelections.
        /// </summary>
        public void ForceSelectionChangedNotify()
        {
            forceSelectionChangedNotify = true;
        }
    }
}
