/*
 * Adapts a PCB board region to the interactive property model, exposing its name, location, layer
 * stack, priority, 3D lock, coverlay options and outline edges as bindable properties. Each getter
 * reads the wrapped region; each setter writes through CallDomainSetter or InvokeDomainMethod and
 * then raises a property change. Edge edits arrive in two ways: as immediate wrapper property
 * changes, or as accumulable add, change and remove commands. The commands apply positions at once
 * but record central angles in a per-index map. ApplyCumulativeChanges writes those angles back
 * before the base class finishes. A separate per-vertex API delegates to OutlineVerticesHelper.
 */
using System;
using System.Collections.Generic;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbBoardRegionDataObject : PcbPrimitiveDataObject, INamedObject, IPcbPrimitiveWithLocation,
        IPolygonalObject
    {
        /// <summary>
        /// With no domain object, ParentObject stays null, so the null-guarded members fall back to
        /// defaults or do nothing. OnCreating still runs so that polySegments is never null.
        /// </summary>
        public PcbBoardRegionDataObject()
        {
            OnCreating();
        }

        public PcbBoardRegionDataObject(IPCB_BoardRegion parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            // polySegments must exist before anything reads PolySegments, because GetPolySegments
            // uses the collection without checking it.
            OnCreating();
        }

        /// <summary>
        /// Narrows the base parent with "as", so a parent that is not an IPCB_BoardRegion also
        /// reads as null here.
        /// </summary>
        protected IPCB_BoardRegion ParentObject => base.ParentObject as IPCB_BoardRegion;

        public override int ObjectId => 5011;

        public void BeginBatchChanges()
        {
            isBachChanging = true;
        }

        public void EndBatchChanges()
        {
            isBachChanging = false;
        }

        /// <summary>
        /// Pending edge angles are written first, so the base class applies its changes on a
        /// contour that already has its final arcs.
        /// </summary>
        public override void ApplyCumulativeChanges()
        {
            ApplyPostponedChanges();

            base.ApplyCumulativeChanges();
        }

        private void OnCreating()
        {
            // The owning data object is passed to the collection, as it is for the layer stack
            // collection in GetLayerStacks.
            polySegments = new ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>(new[] { this });
        }

        private void ApplyPostponedChanges()
        {
            // Without a domain object the pending angles are not applied and the map is not
            // cleared, because the early return skips the finally block.
            if (ParentObject == null)
                return;

            BeginGroupUpdate();
            try
            {
                // Each recorded angle is looked up by edge index on the current shape. Edges that
                // are not circle-capable are skipped through the null-conditional call. The
                // contour is rebuilt once, after all angles are set.
                InvokeDomainMethod(() =>
                {
                    IPCB_RegionShape2 regionShape = ParentObject as IPCB_RegionShape2;

                    if (regionShape != null)
                    {
                        foreach (var item in segmentToAngleMap)
                        {
                            (regionShape.GetState_Edge(item.Key) as IPCB_ShapeEdge_CircleUtils)
                                ?.Set_CentralAngle(item.Value);
                        }

                        regionShape.UpdateContourFromShape(true);
                    }
                });
            }
            finally
            {
                // Runs in the finally block, so a failure inside the domain call still discards
                // the pending angles and closes the group update.
                segmentToAngleMap.Clear();
                EndGroupUpdate();
            }
        }

        // Sometimes board outline and fill outlines are not synchronized and have invalid fill regions.
        // This function should force synchronize these objects to have valid regions.
        // So we ask the board outline to recalc the fills. This can be done through
        // Outline parent (calling outline.BeginUpdate() and outline.EndUpdate() will recalc the fills)
        // or by direct calling outline.InvalidateBoardRegions method.
        public void UpdateRegionsOnBoard()
        {
            Board?.GetState_BoardOutline()?.InvalidateBoardRegions();
        }

        public override void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor)
        {
            // Each descriptor is tested against the three edge command types. A descriptor that
            // matches none of them does nothing here.
            var seg = commandDescriptor as ChangePcbPolygonSegmentAccumulableCommandDescriptor;
            if (seg != null)
                PolySegmentPropertyChanged(seg.Wrapper);

            var addedSeg = commandDescriptor as AddPcbPolygonSegmentAccumulableCommandDescriptor;
            if (addedSeg != null)
                AddPolySegment(addedSeg.Wrapper);

            var removeSeg = commandDescriptor as RemovePcbPolygonSegmentAccumulableCommandDescriptor;
            if (removeSeg != null)
                RemovePolySegment(removeSeg.Wrapper);
        }

        /// <summary>
        /// Each read rebuilds the wrappers from the current shape, so callers get a fresh snapshot
        /// of the edges rather than a cached one.
        /// </summary>
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments => GetPolySegments();

        public IPCB_RegionShape PcbRegionShape => ParentObject as IPCB_RegionShape;
        public IPCB_RegionShape2 PcbRegionShape2 => ParentObject as IPCB_RegionShape2;

        /// <summary>
        /// A missing parent counts as not in board, because null compared to true is false.
        /// </summary>
        public bool IsInBoard => ParentObject?.GetState_InBoard() == true;

        public void MoveToXY(int x, int y)
        {
            ParentObject?.MoveToXY(x, y);
        }

        /// <summary>
        /// Always true; the edge list is editable whatever the state of the region.
        /// </summary>
        public bool IsPolySegmentsEditable => true;

        public bool Locked3D
        {
            get => GetLocked3D();
            set => SetLocked3D(value);
        }

        public bool CustomCoverlays
        {
            get => GetCustomCoverlays();
            set => SetCustomCoverlays(value);
        }

        public int Priority
        {
            get => GetPriority();
            set => SetPriority(value);
        }

        public ViewModelWrapperCollection<PcbLayerStackWrapper> LayerStacks => GetLayerStacks();

        /// <summary>
        /// Reads 0 when there is no parent or the parent is not a region shape.
        /// </summary>
        public int VertexCount => (ParentObject as IPCB_RegionShape)?.GetState_ShapeSegmentCount() ?? 0;

        public IPCB_Region2 Region2 => ParentObject as IPCB_Region2;

        public int ArcApproximation
        {
            get => GetArcApproximation();
            set => SetArcApproximation(value);
        }

        public string Name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public PcbLayerStackWrapper LayerStack
        {
            get => GetLayerStack();
            set => SetLayerStack(value);
        }

        public int X
        {
            get => GetX();
            set => SetX(value);
        }

        public int Y
        {
            get => GetY();
            set => SetY(value);
        }

        public uint LayerStackColor
        {
            get
            {
                if (LayerStack != null)
                {
                    return LayerStack.Color;
                }
                // Fixed fallback colour returned only when the region has no layer stack. The
                // setter, by contrast, silently ignores the value in that case.
                return 6343822u;
            }
            set
            {
                if (LayerStack != null)
                {
                    LayerStack.Color = value;
                }
            }
        }

        public bool CanAddCoverlay => ParentObject?.IsAddCoverlayRegionsAvailable() == true;

        public void AddCoverlayRegions()
        {
            ParentObject?.AddCoverlayRegions();
        }

        public bool CanRemoveCoverlay => ParentObject?.IsRemoveCoverlayRegionsAvailable() == true;

        public void RemoveCoverlayRegions()
        {
            ParentObject?.RemoveCoverlayRegions();
        }

        private ViewModelWrapperCollection<PcbLayerStackWrapper> GetLayerStacks()
        {
            // Returns an empty collection when there is no board.
            var wrapperCollection = new ViewModelWrapperCollection<PcbLayerStackWrapper>(new[] { this });

            if (Board == null)
                return wrapperCollection;

            var masterStack = Board.GetState_MasterStack();
            int substacksCount = masterStack.SubstackCount();

            // A board with no substacks offers only its single main layer stack.
            if (substacksCount == 0)
                wrapperCollection.Add(new PcbLayerStackWrapper(Board.GetState_LayerStack()));
            else
            {
                bool singleLayerMode = Board is IPCB_BoardEx boardEx && boardEx.GetState_SingleLayerMode();
                for (int i = 0; i < substacksCount; i++)
                {
                    var currentStack = masterStack.GetState_Substacks(i);
                    // In single layer mode, only substacks whose top and bottom signal layers
                    // share one ID are listed; otherwise every substack is listed.
                    if (!singleLayerMode ||
                        currentStack.GetState_TopSignalLayer().ID == currentStack.GetState_BottomSignalLayer().ID)
                        wrapperCollection.Add(new PcbLayerStackWrapper(currentStack));
                }
            }
            return wrapperCollection;
        }

        private PcbLayerStackWrapper GetLayerStack()
        {
            // Builds a new wrapper on every read, so two reads never return the same instance.
            if (ParentObject?.GetState_LayerStack() == null)
                return null;
            return new PcbLayerStackWrapper(ParentObject?.GetState_LayerStack());
        }

        private void SetLayerStack(PcbLayerStackWrapper value)
        {
            // A null value, or a wrapper around something other than an IPCB_LayerStack, is
            // ignored and raises no change notification.
            var wrappedLayerStack = (value?.WrappedObject as IPCB_LayerStack);

            if (wrappedLayerStack != null)
            {
                CallDomainSetter<IPCB_LayerStack>(val => ParentObject.SetState_LayerStack(val), wrappedLayerStack);
                OnPropertyChanged(nameof(LayerStack));
            }
        }

        /// <summary>
        /// Unlike the private setter, this overload skips CallDomainSetter and raises no property
        /// change.
        /// </summary>
        public void SetLayerStack(IPCB_LayerStack value)
        {
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_LayerStack(value);
            });
        }

        private string GetName()
        {
            return Region2?.GetState_Name();
        }

        private void SetName(string newValue)
        {
            if (Region2 == null)
                return;
            CallDomainSetter(val => Region2.SetState_Name(val), newValue);
            OnPropertyChanged(nameof(Name));
        }

        private int GetArcApproximation()
        {
            // Without an IPCB_Region2, the value reads as Int32.MaxValue instead of throwing.
            return Region2?.GetState_ArcApproximation() ?? Int32.MaxValue;
        }

        private void SetArcApproximation(int newValue)
        {
            if (Region2 == null)
                return;
            CallDomainSetter(val => Region2.SetState_ArcApproximation(val), newValue);
            OnPropertyChanged(nameof(ArcApproximation));
        }

        private int GetX()
        {
            return TranslateXCoordForGet(Region2.GetState_X());
        }
        private void SetX(int newValue)
        {
            // The region is moved by a delta rather than having X set directly, and the delta is
            // taken in displayed coordinates. For example, a current X of 1000 and a new value of
            // 1500 move the region by 500 along X only.
            var delta = newValue - GetX();
            CallDomainSetter<int>(val => ParentObject.MoveByXY(delta, 0), newValue);
            OnPropertyChanged(nameof(X));
        }

        private int GetY()
        {
            return TranslateYCoordForGet(Region2.GetState_Y());
        }

        private void SetY(int newValue)
        {
            var delta = newValue - GetY();
            CallDomainSetter<int>(val => ParentObject.MoveByXY(0, delta), newValue);
            OnPropertyChanged(nameof(Y));
        }

        private bool GetLocked3D()
        {
            return ParentObject.GetState_Locked3D();
        }

        private void SetLocked3D(bool newValue)
        {
            // The lambda ignores val and passes the captured newValue to the board outline's
            // Set3DLock along with this region. With no board or outline, nothing is written, but
            // the change notification is still raised.
            CallDomainSetter<bool>(val =>
            {
                Board?.GetState_BoardOutline()?.Set3DLock(newValue, ParentObject);
            }, newValue);
            OnPropertyChanged(nameof(Locked3D));
        }

        bool GetCustomCoverlays()
        {
            return ParentObject.GetState_CustomCoverlays();
        }

        private void SetCustomCoverlays(bool newValue)
        {
            CallDomainSetter<bool>(val =>
            {
                ParentObject.SetState_CustomCoverlays(val);
            }, newValue);
            OnPropertyChanged(nameof(CustomCoverlays));
        }

        private int GetPriority()
        {
            return ParentObject.GetState_Priority();
        }

        private void SetPriority(int newValue)
        {
            CallDomainSetter<int>(val =>
            {
                ParentObject.SetState_Priority(val);
            }, newValue);
            OnPropertyChanged(nameof(Priority));
        }

        /// <summary>
        /// Handles live edits from the edge wrappers built in GetPolySegments. It is skipped while
        /// a batch is open, between BeginBatchChanges and EndBatchChanges.
        /// </summary>
        private void WrapperPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
        {
            if (isBachChanging)
                return;

            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    IPCB_RegionShape2 regionShape2 = ParentObject as IPCB_RegionShape2;

                    if (regionShape2 != null)
                    {
                        var wrapper = sender as PcbPolyEdgeInterfaceWrapper;
                        
                        var shapeEdge = wrapper?.WrappedObject as IPCB_ShapeEdge;

                        if (shapeEdge != null)
                        {
                            // Unlike the command path, this path sets the start point and the
                            // central angle at once and rebuilds the contour immediately, with no
                            // postponement.
                            shapeEdge.SetState_StartPt(new TCoordPoint
                            {
                                x = TranslateXCoordForSet((int)wrapper.X),
                                y = TranslateYCoordForSet((int)wrapper.Y)
                            });
    
                            // The C# remainder keeps the sign, so 450 becomes 90 and -450 becomes
                            // -90. Angles are never brought into a single positive range.
                            double angle = wrapper.Angle % 360;
                            (wrapper.WrappedObject as IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(angle);
    
                            regionShape2.UpdateContourFromShape(true);
                        }
                    }
                });
            }
        }

        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            // Change events are suppressed while the collection is cleared and refilled, so
            // listeners do not see a notification for every edge.
            using (polySegments.DeclareSuppressChangeEventsBlock())
            {
                foreach (PcbPolyEdgeInterfaceWrapper item in polySegments)
                {
                    // The old wrappers are unsubscribed before clearing. Otherwise every read of
                    // PolySegments would leave stale wrappers still calling
                    // WrapperPropertyChanged.
                    item.WrapperPropertyChanged -= WrapperPropertyChanged;   
                }

                polySegments.Clear();
                IPCB_RegionShape2 regionShape2 = ParentObject as IPCB_RegionShape2;

                if (regionShape2 != null)
                {
                    // Written as <= count - 1, so a shape with zero edges adds nothing. Each
                    // wrapper records its edge index i.
                    for (int i = 0; i <= regionShape2.GetState_EdgeCount() - 1; i++)
                    {
                        var item = new PcbPolyEdgeInterfaceWrapper(regionShape2.GetState_Edge(i), i, this, inBoardUnit: true);
                        polySegments.Add(item);
                        item.WrapperPropertyChanged += WrapperPropertyChanged;
                    }
                }
            }

            return polySegments;
        }

        private void AddPolySegment(object sender)
        {
            if (ParentObject == null)
                return;
            BeginGroupUpdate();
            try
            {
                InvokeDomainMethod(() =>
                {
                    IPCB_RegionShape regionShape = ParentObject as IPCB_RegionShape;

                    IPCB_RegionShape2 regionShape2 = ParentObject as IPCB_RegionShape2;

                    if (regionShape != null && regionShape2 != null)
                    {
                        var wrapper = sender as PcbPolyEdgeInterfaceWrapper;

                        // Only wrappers flagged as new are inserted. A non-new wrapper sent as an
                        // add command is ignored.
                        if (wrapper != null && wrapper.IsNewWrapper)
                        {
                            // Insert a copy of last segment of polygon to override it later.
                            regionShape.InsertSegmentAt(wrapper.OriginalIndex);

                            // Update added segment.
                            var shapeEdge = regionShape2.GetState_Edge(wrapper.OriginalIndex);
                            if (shapeEdge != null)
                            {
                                shapeEdge.SetState_StartPt(new TCoordPoint
                                {
                                    x = TranslateXCoordForSet((int)wrapper.X),
                                    y = TranslateYCoordForSet((int)wrapper.Y)
                                });

                                // The edge is first made straight with an angle of 0, and the real
                                // angle is stored by index. ApplyPostponedChanges restores it once
                                // the accumulated commands are applied.
                                double angle = wrapper.Angle % 360;
                                (shapeEdge as IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(0);

                                PostponeEdgeAngleChanges(wrapper.OriginalIndex, angle);
     
                                regionShape2.UpdateContourFromShape(true);
                            }
                        }
                    }
                });
            }
            finally
            {
                EndGroupUpdate();
            }
        }

        private void RemovePolySegment(object sender)
        {
            BeginGroupUpdate();
            try
            {
                InvokeDomainMethod(() =>
                {
                    IPCB_RegionShape regionShape = ParentObject as IPCB_RegionShape;

                    var wrapper = sender as PcbPolyEdgeInterfaceWrapper;

                    if (wrapper != null)
                    {
                        // The segment is deleted by the wrapper's OriginalIndex. Any pending angle
                        // for that same index is dropped, so it is not applied to whichever edge
                        // later holds that index.
                        regionShape?.DeleteSegmentAt(wrapper.OriginalIndex);
                        RemovePostponedEdgeAngleChanges(wrapper.OriginalIndex);

                        regionShape?.UpdateContourFromShape(true);
                    }
                });
            }
            finally
            {
                EndGroupUpdate();
            }
        }

        private void RemovePostponedEdgeAngleChanges(int edgeIndex)
        {
            // Removing an index with no pending angle does nothing.
            if (segmentToAngleMap.ContainsKey(edgeIndex))
            {
                segmentToAngleMap.Remove(edgeIndex);
            }
        }

        /// <summary>
        /// Handles a change command for an existing edge. It follows the same steps as the add
        /// path, minus the insert: write the start point, zero the angle, record the real angle,
        /// rebuild the contour.
        /// </summary>
        private void PolySegmentPropertyChanged(object sender)
        {
            if (ParentObject != null)
            {
                BeginGroupUpdate();
                try
                {
                    InvokeDomainMethod(() =>
                    {
                        IPCB_RegionShape2 regionShape2 = ParentObject as IPCB_RegionShape2;

                        if (regionShape2 != null)
                        {
                            PcbPolyEdgeInterfaceWrapper wrapper = sender as PcbPolyEdgeInterfaceWrapper;
                            var shapeEdge = regionShape2.GetState_Edge(wrapper.OriginalIndex);
                            if (shapeEdge != null)
                            {
                                shapeEdge.SetState_StartPt(new TCoordPoint
                                {
                                    x = TranslateXCoordForSet((int)wrapper.X),
                                    y = TranslateYCoordForSet((int)wrapper.Y)
                                });

                                double angle = wrapper.Angle % 360;
                                (shapeEdge as IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(0);

                                // This is keyed by OriginalIndex, like the add and remove paths.
                                PostponeEdgeAngleChanges(wrapper.OriginalIndex, angle);

                                regionShape2.UpdateContourFromShape(true);
                            }
                        }
                    });
                }
                finally
                {
                    EndGroupUpdate();
                }
            }
        }

        private void PostponeEdgeAngleChanges(int edgeIndex, double angle)
        {
            // Adds or overwrites the entry, so the last angle recorded for an index is the one
            // applied. For example, recording 30 and then 90 for edge 2 applies 90.
            if (!segmentToAngleMap.ContainsKey(edgeIndex))
            {
                segmentToAngleMap.Add(edgeIndex, angle);
            }
            else
            {
                segmentToAngleMap[edgeIndex] = angle;
            }
        }

        private int GetPrevIndex(int vertIndex) 
            => OutlineVerticesHelper.GetPrevIndex(this, vertIndex);

        private int GetNextIndex(int vertIndex) 
            => OutlineVerticesHelper.GetNextIndex(this, vertIndex);

        private void UpdateEdgePointSaveCentralAngle(TCoordPoint newPt, int vertIndex, bool updateStartPoint)
            => OutlineVerticesHelper.UpdateEdgePointSaveCentralAngle(this, newPt, vertIndex, updateStartPoint);

        public void InsertPolySegmentAt(int index)
        {
            // Insertion is delegated to OutlineVerticesHelper inside a domain call. Unlike
            // DeletePolySegmentAt, no contour rebuild is made here.
            InvokeDomainMethod(() => OutlineVerticesHelper.InsertPolySegmentAt(this, index));
        }

        public void DeletePolySegmentAt(int index)
        {
            InvokeDomainMethod(() =>
            {
                var regionShape = ParentObject as IPCB_RegionShape;

                // A parent that is not a region shape makes both calls no-ops.
                regionShape?.DeleteSegmentAt(index);
                regionShape?.UpdateContourFromShape(true);
            });
        }

        public void ImportVertices(IReadOnlyList<OutlineVertexData> vertices)
        {
            InvokeDomainMethod(() =>
            {
                OutlineVerticesHelper.ImportVertices(this, vertices);
                // The contour is rebuilt after the helper has written every vertex, not once per
                // vertex.
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }

        public void PasteVerticesData(int pasteVertIndex, OutlineVertexData[] vertexPasteDataArr)
        {
            InvokeDomainMethod(() =>
            {
                OutlineVerticesHelper.PasteVerticesData(this, pasteVertIndex, vertexPasteDataArr);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }

        /// <summary>
        /// Vertex vertIndex is read as the start point of edge vertIndex, converted to displayed
        /// coordinates. Its angle is the central angle of that same edge.
        /// </summary>
        public int GetX(int vertIndex) => TranslateXCoordForGet(PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt().x);
        public int GetY(int vertIndex) => TranslateYCoordForGet(PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt().y);
        public double GetAngle(int vertIndex) => (PcbRegionShape2.GetState_Edge(vertIndex) as IPCB_ShapeEdge_CircleUtils).Get_CentralAngle();

        public void SetX(int x, int vertIndex)
        {
            InvokeDomainMethod(() =>
            {
                var pt = PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt();
                pt.x = TranslateXCoordForSet(x);

                // A vertex is shared by two edges. It is written as the start of edge vertIndex
                // and, with updateStartPoint false, into the edge given by GetPrevIndex, so the
                // two edges stay joined.
                UpdateEdgePointSaveCentralAngle(pt, vertIndex, updateStartPoint: true);
                UpdateEdgePointSaveCentralAngle(pt, GetPrevIndex(vertIndex), updateStartPoint: false);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }

        public void SetY(int y, int vertIndex)
        {
            InvokeDomainMethod(() =>
            {
                // Only y is replaced; x keeps the value read from the edge's current start point.
                var pt = PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt();
                pt.y = TranslateYCoordForSet(y);

                UpdateEdgePointSaveCentralAngle(pt, vertIndex, updateStartPoint: true);
                UpdateEdgePointSaveCentralAngle(pt, GetPrevIndex(vertIndex), updateStartPoint: false);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }

        public void SetAngle(double angle, int vertIndex)
        {
            InvokeDomainMethod(() =>
            {
                (PcbRegionShape2.GetState_Edge(vertIndex) as IPCB_ShapeEdge_CircleUtils).Set_CentralAngle(angle);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }

        /// <summary>
        /// Rebuilt on each PolySegments read. While a wrapper is in this collection, it has
        /// WrapperPropertyChanged subscribed.
        /// </summary>
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments;
        /// <summary>
        /// Set only by BeginBatchChanges and EndBatchChanges. While it is true, wrapper property
        /// changes are not written to the region.
        /// </summary>
        private bool isBachChanging;
        /// <summary>
        /// Pending central angles keyed by edge index. Filled by the add and change commands,
        /// trimmed on remove, and applied then cleared in ApplyPostponedChanges.
        /// </summary>
        private readonly Dictionary<int, double> segmentToAngleMap = new Dictionary<int, double>();
    }
}
