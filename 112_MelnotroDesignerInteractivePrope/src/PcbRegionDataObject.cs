/*
 * Exposes a PCB region primitive to a property editor, reading and writing its kind, arc
 * approximation, cavity height, area, location and per-vertex coordinates and angles. Each write
 * runs inside InvokeDomainMethod and is mostly followed by UpdateContourFromShape(true) so the
 * outline is rebuilt from the edited edges. GetPolySegments builds edge wrappers and subscribes to
 * them, so an edit on a wrapper is written straight back to its edge. Segment add, change and
 * remove requests arrive as accumulable commands inside a group update; for add and change, the
 * edge angle is set to 0 at once and the wanted angle is parked in segmentToAngleMap.
 * ApplyCumulativeChanges later writes those parked angles before the base class runs its own
 * cumulative apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbRegionDataObject : PcbKeepoutPrimitiveDataObject, IPolygonalObject, IAreaObject
    {
        /// <summary>
        /// Type id reported by ObjectTypeId when Keepout is true; otherwise the base class id is
        /// used.
        /// </summary>
        public static Guid PcbRegionKeepOutDataObjectType = new Guid("12f5f74c-6834-4c7d-aa35-64b09f79bd80");

        /// <summary>
        /// Every read calls GetPolySegments, so the same collection instance comes back each time,
        /// but its wrappers are rebuilt from the current edges.
        /// </summary>
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments => GetPolySegments();

        /// <summary>
        /// Null when the parent object does not implement this interface.
        /// </summary>
        public RT_PCB.IPCB_RegionShape PcbRegionShape => ParentObject as RT_PCB.IPCB_RegionShape;

        public RT_PCB.IPCB_RegionShape2 PcbRegionShape2 => ParentObject as RT_PCB.IPCB_RegionShape2;

        /// <summary>
        /// False when there is no parent object.
        /// </summary>
        public bool IsInBoard => ParentObject?.GetState_InBoard() ?? false;

        public void MoveToXY(int x, int y)
        {
            ParentObject?.MoveToXY(x, y);
        }
        /// <summary>
        /// Collect Region kinds that can be applied to the object.
        /// </summary>
        /// <returns>collection of TRegionKind</returns>
        public IEnumerable<RT_PCB.TRegionKind> GetRegionKindPossibleValues()
        {
            // The list starts with every enum value except NO_SLIVER_AREA and SUPPLY_NET.
            // NO_SLIVER_AREA is added back only inside a PCB library, and SUPPLY_NET is never
            // offered. Outside a library, both values are missing from the result.
            var filteredValues = new List<RT_PCB.TRegionKind>();
            var enumValues = System.Enum.GetValues(typeof(RT_PCB.TRegionKind)).Cast<RT_PCB.TRegionKind>().
                Where(i => i != RT_PCB.TRegionKind.eRegionKind_NO_SLIVER_AREA &&
                           i != RT_PCB.TRegionKind.eRegionKind_SUPPLY_NET);
            foreach (var value in enumValues)
            {
                filteredValues.Add(value);
            }

            if (IsInPcbLibrary)
            {
                filteredValues.Add(RT_PCB.TRegionKind.eRegionKind_NO_SLIVER_AREA);
            }

            return filteredValues;
        }

        /// <summary>
        /// Pending central angles keyed by edge index. PostponeEdgeAngleChanges fills it,
        /// RemovePolySegment drops single entries, and ApplyPostponedChanges writes all entries and
        /// then empties it. Each index holds at most one angle, and a later value replaces an
        /// earlier one.
        /// </summary>
        readonly Dictionary<int, double> segmentToAngleMap = new Dictionary<int, double>();

        /// <summary>
        /// Created in OnCreating, which both constructors call; GetPolySegments depends on it
        /// existing.
        /// </summary>
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments;

        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            using (polySegments.DeclareSuppressChangeEventsBlock())
            {
                // Old wrappers are unsubscribed before the collection is cleared, so discarded
                // wrappers no longer push edits into the shape through WrapperPropertyChanged.
                foreach (var segmentToUnsubscribe in polySegments)
                {
                    segmentToUnsubscribe.WrapperPropertyChanged -= WrapperPropertyChanged;
                }

                polySegments.Clear();

                // If the parent is not a RegionShape2, the collection is left empty.
                if (ParentObject is RT_PCB.IPCB_RegionShape2 convertedRegionShape)
                {
                    for (int i = 0; i < convertedRegionShape.GetState_EdgeCount(); i++)
                    {
                        // Each wrapper is built from edge i and then subscribed, so later edits on
                        // it reach WrapperPropertyChanged.
                        var segment = new PcbPolyEdgeInterfaceWrapper(convertedRegionShape.GetState_Edge(i), i, this, true);
                        polySegments.Add(segment);
                        segment.WrapperPropertyChanged += WrapperPropertyChanged;
                    }
                }
            }

            return polySegments;
        }

        public override void ApplyCumulativeChanges()
        {
            // Parked angles are written before the base cumulative apply, so the base sees the
            // final edge geometry.
            ApplyPostponedChanges();

            base.ApplyCumulativeChanges();
        }

        private void ApplyPostponedChanges()
        {
            // Returning here skips the finally block, so any parked angles stay in the map.
            if (ParentObject == null)
            {
                return;
            }

            BeginGroupUpdate();
            try
            {
                InvokeDomainMethod(() =>
                {
                    if (ParentObject is RT_PCB.IPCB_RegionShape2 convertedRegionShape)
                    {
                        foreach (var item in segmentToAngleMap)
                        {
                            // Each parked angle is looked up by its stored edge index. Edges that
                            // are not CircleUtils are skipped by the null-conditional call.
                            var arcInset = convertedRegionShape.GetState_Edge(item.Key) as RT_PCB.IPCB_ShapeEdge_CircleUtils;
                            arcInset?.Set_CentralAngle(item.Value);
                        }

                        // The contour is rebuilt once, after every parked angle has been written.
                        convertedRegionShape.UpdateContourFromShape(true);
                    }
                });
            }
            finally
            {
                // The map is cleared in finally, even when the domain call throws, so the same
                // angles are not applied again on the next run.
                segmentToAngleMap.Clear();

                EndGroupUpdate();
            }
        }

        /// <summary>
        /// Handler for edits made directly on a wrapper. It writes the wrapper's translated X/Y as
        /// the edge start point and the angle modulo 360 as the central angle immediately, without
        /// using the parked-angle map.
        /// </summary>
        private void WrapperPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
        {
            if (ParentObject == null)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                if (ParentObject is RT_PCB.IPCB_RegionShape2 convertedRegionShape)
                {
                    if (!(sender is PcbPolyEdgeInterfaceWrapper wrapper))
                    {
                        return;
                    }

                    if (!(wrapper.WrappedObject is RT_PCB.IPCB_ShapeEdge edge))
                    {
                        return;
                    }

                    RT_PCB.TCoordPoint pt = new RT_PCB.TCoordPoint();

		            // The cast to int truncates any fractional part of the wrapper coordinate
		            // before translation.
		            pt.x = TranslateXCoordForSet((int)wrapper.X);
		            pt.y = TranslateYCoordForSet((int)wrapper.Y);

		            edge.SetState_StartPt(pt);

                    // C# % keeps the sign of the dividend. An angle of 450 gives 90, and -30 stays
                    // -30.
                    var a = wrapper.Angle % 360;

                    if (wrapper.WrappedObject is RT_PCB.IPCB_ShapeEdge_CircleUtils arcInset)
                    {
                        arcInset.Set_CentralAngle(a);
                    }

                    convertedRegionShape.UpdateContourFromShape(true);
                }
            });
        }

        /// <summary>
        /// Each descriptor type is checked separately. A descriptor matching none of the three
        /// types does nothing.
        /// </summary>
        public override void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor)
        {
            if (commandDescriptor is ChangePcbPolygonSegmentAccumulableCommandDescriptor changePolygonSegmentCommandDescriptor)
            {
                PolySegmentPropertyChanged(changePolygonSegmentCommandDescriptor.Wrapper);
            }

            if (commandDescriptor is AddPcbPolygonSegmentAccumulableCommandDescriptor addPolygonSegmentCommandDescriptor)
            {
                AddPolySegment(addPolygonSegmentCommandDescriptor.Wrapper);
            }

            if (commandDescriptor is RemovePcbPolygonSegmentAccumulableCommandDescriptor removePolygonSegmentCommandDescriptor)
            {
                RemovePolySegment(removePolygonSegmentCommandDescriptor.Wrapper);
            }
        }

        /// <summary>
        /// Only acts when the parent implements both region interfaces and the wrapper is flagged
        /// IsNewWrapper. A segment is inserted at the wrapper's OriginalIndex and given the
        /// wrapper's start point.
        /// </summary>
        private void AddPolySegment(object sender)
        {
            if (ParentObject == null)
            {
                return;
            }

            BeginGroupUpdate();
            try
            {
                InvokeDomainMethod(() =>
                {
                    if (!(ParentObject is RT_PCB.IPCB_RegionShape convertedRegionShape))
                    {
                        return;
                    }

                    if (!(ParentObject is RT_PCB.IPCB_RegionShape2 asRegion2))
                    {
                        return;
                    }

                    var wrapper = sender as PcbPolyEdgeInterfaceWrapper;

                    if (wrapper != null && wrapper.IsNewWrapper)
                    {
                        convertedRegionShape.InsertSegmentAt(wrapper.OriginalIndex);
                        var edge = asRegion2.GetState_Edge(wrapper.OriginalIndex);
                        if (edge == null)
                        {
                            return;
                        }

                        RT_PCB.TCoordPoint pt = new RT_PCB.TCoordPoint();
                        pt.x = TranslateXCoordForSet((int)wrapper.X);
                        pt.y = TranslateYCoordForSet((int)wrapper.Y);

                        edge.SetState_StartPt(pt);

                        var a = wrapper.Angle % 360;

                        if (edge is RT_PCB.IPCB_ShapeEdge_CircleUtils arcInset)
                        {
                            // The new edge gets a central angle of 0 for this contour rebuild. The
                            // wrapper's angle is parked and written later by
                            // ApplyCumulativeChanges.
                            arcInset.Set_CentralAngle(0);
                        }

                        // Parks the angle modulo 360 under the inserted index; an angle of 370,
                        // for example, is stored as 10.
                        PostponeEdgeAngleChanges(wrapper.OriginalIndex, a);

                        asRegion2.UpdateContourFromShape(true);
                    }
                });
            }
            finally
            {
                EndGroupUpdate();
            }
        }

        /// <summary>
        /// Unlike add and change, there is no early null check on the parent; the null-conditional
        /// calls make a missing shape a no-op.
        /// </summary>
        private void RemovePolySegment(object sender)
        {
            BeginGroupUpdate();
            try
            {
                InvokeDomainMethod(() =>
                {
                    var convertedRegionShape = ParentObject as RT_PCB.IPCB_RegionShape;

                    var wrapper = sender as PcbPolyEdgeInterfaceWrapper;

                    if (wrapper != null)
                    {
                        convertedRegionShape?.DeleteSegmentAt(wrapper.OriginalIndex);

                        // Any parked angle for the deleted index is dropped, so it is not applied
                        // later.
                        RemovePostponedEdgeAngleChanges(wrapper.OriginalIndex);

                        convertedRegionShape?.UpdateContourFromShape(true);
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
            if (segmentToAngleMap.ContainsKey(edgeIndex))
            {
                segmentToAngleMap.Remove(edgeIndex);
            }
        }

        /// <summary>
        /// Same steps as AddPolySegment but with no insert: the existing edge at OriginalIndex gets
        /// the new start point and angle 0, and the real angle is parked.
        /// </summary>
        private void PolySegmentPropertyChanged(object sender)
        {
            if (ParentObject == null)
            {
                return;
            }

            BeginGroupUpdate();
            try
            {
                InvokeDomainMethod(() =>
                {
                    var convertedRegionShape = ParentObject as RT_PCB.IPCB_RegionShape2;

                    if (convertedRegionShape == null)
                    {
                        return;
                    }

                    var wrapper = sender as PcbPolyEdgeInterfaceWrapper;

                    // The edge is found by the wrapper's OriginalIndex; a missing edge ends the
                    // update without changes.
                    var edge = convertedRegionShape.GetState_Edge(wrapper.OriginalIndex);
                    if (edge == null)
                    {
                        return;
                    }

                    RT_PCB.TCoordPoint pt = new RT_PCB.TCoordPoint();
                    pt.x = TranslateXCoordForSet((int)wrapper.X);
                    pt.y = TranslateYCoordForSet((int)wrapper.Y);

                    edge.SetState_StartPt(pt);

                    var a = wrapper.Angle % 360;

                    if (edge is RT_PCB.IPCB_ShapeEdge_CircleUtils arcInset)
                    {
                        arcInset.Set_CentralAngle(0);
                    }

                    PostponeEdgeAngleChanges(wrapper.OriginalIndex, a);

                    convertedRegionShape.UpdateContourFromShape(true);
                });
            }
            finally
            {
                EndGroupUpdate();
            }
        }

        /// <summary>
        /// Adds or overwrites an entry. Parking 90 and then 45 for index 2 leaves 45.
        /// </summary>
        private void PostponeEdgeAngleChanges(int edgeIndex, double angle)
        {
            if (!segmentToAngleMap.ContainsKey(edgeIndex))
            {
                segmentToAngleMap.Add(edgeIndex, angle);
            }
            else
            {
                segmentToAngleMap[edgeIndex] = angle;
            }
        }
        /// <summary>
        /// Index arithmetic is delegated to OutlineVerticesHelper.
        /// </summary>
        private int GetPrevIndex(int vertIndex)
        {
            return OutlineVerticesHelper.GetPrevIndex(this, vertIndex);
        }

        private int GetNextIndex(int vertIndex)
        {
            return OutlineVerticesHelper.GetNextIndex(this, vertIndex);
        }
        /// <summary>
        /// Delegates to OutlineVerticesHelper; updateStartPoint selects whether newPt goes to the
        /// edge's start or its end.
        /// </summary>
        private void UpdateEdgePointSaveCentralAngle(RT_PCB.TCoordPoint newPt, int vertIndex, bool updateStartPoint)
        {
            OutlineVerticesHelper.UpdateEdgePointSaveCentralAngle(this, newPt, vertIndex, updateStartPoint);
        }
        /// <summary>
        /// Insertion is delegated to the helper; this method makes no contour update of its own,
        /// unlike DeletePolySegmentAt.
        /// </summary>
        public void InsertPolySegmentAt(int index)
        {
            InvokeDomainMethod(() =>
            {
                OutlineVerticesHelper.InsertPolySegmentAt(this, index);
            });
        }

        public void DeletePolySegmentAt(int index)
        {
            InvokeDomainMethod(() =>
            {
                var convertedRegionShape = ParentObject as RT_PCB.IPCB_RegionShape;
                convertedRegionShape?.DeleteSegmentAt(index);
                convertedRegionShape?.UpdateContourFromShape(true);
            });
        }

        /// <summary>
        /// The helper writes the vertex data first; the contour is then rebuilt once for the whole
        /// import.
        /// </summary>
        public void ImportVertices(IReadOnlyList<OutlineVertexData> vertices)
        {
            InvokeDomainMethod(() =>
            {
                OutlineVerticesHelper.ImportVertices(this, vertices);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }
        /// <summary>
        /// Pasted vertex data goes in at pasteVertIndex through the helper, followed by a single
        /// contour rebuild.
        /// </summary>
        public void PasteVerticesData(int pasteVertIndex, OutlineVertexData[] vertexPasteDataArr)
        {
            InvokeDomainMethod(() =>
            {
                OutlineVerticesHelper.PasteVerticesData(this, pasteVertIndex, vertexPasteDataArr);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }
        
        /// <summary>
        /// Vertex i is the start point of edge i, translated into the coordinates shown to the
        /// user.
        /// </summary>
        public int GetX(int vertIndex)
        {
            return TranslateXCoordForGet(PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt().x);
        }
        public int GetY(int vertIndex)
        {
            return TranslateYCoordForGet(PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt().y);
        }
        public double GetAngle(int vertIndex)
        {
            return ((RT_PCB.IPCB_ShapeEdge_CircleUtils)PcbRegionShape2.GetState_Edge(vertIndex)).Get_CentralAngle();
        }
        /// <summary>
        /// Moving a vertex updates the start of edge vertIndex and the end of the previous edge, so
        /// the two edges stay joined.
        /// </summary>
        public void SetX(int x, int vertIndex)
        {
            InvokeDomainMethod(() =>
            {
                RT_PCB.TCoordPoint pt = PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt();
                pt.x = TranslateXCoordForSet(x);
                UpdateEdgePointSaveCentralAngle(pt, vertIndex, true);
                UpdateEdgePointSaveCentralAngle(pt, GetPrevIndex(vertIndex), false);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }
        /// <summary>
        /// Same as SetX for the Y coordinate: both edges meeting at the vertex are updated, then
        /// the contour is rebuilt.
        /// </summary>
        public void SetY(int y, int vertIndex)
        {
            InvokeDomainMethod(() =>
            {
                RT_PCB.TCoordPoint pt = PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt();
                pt.y = TranslateYCoordForSet(y);
                UpdateEdgePointSaveCentralAngle(pt, vertIndex, true);
                UpdateEdgePointSaveCentralAngle(pt, GetPrevIndex(vertIndex), false);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }
        /// <summary>
        /// Writes the angle as given, without the modulo 360 step used by the wrapper paths.
        /// </summary>
        public void SetAngle(double angle, int vertIndex)
        {
            InvokeDomainMethod(() =>
            {
                ((RT_PCB.IPCB_ShapeEdge_CircleUtils)PcbRegionShape2.GetState_Edge(vertIndex)).Set_CentralAngle(angle);
                PcbRegionShape2.UpdateContourFromShape(true);
            });
        }
        /// <summary>
        /// 0 when there is no parent or it is not a RegionShape.
        /// </summary>
        public int VertexCount => (ParentObject as RT_PCB.IPCB_RegionShape)?.GetState_ShapeSegmentCount() ?? 0;

        public RT_PCB.TRegionKind Kind
        {
            get => GetKind();
            set => SetKind(value);
        }

        private RT_PCB.TRegionKind GetKind()
        {
			return ParentObject.GetState_Kind();
        }

        public PcbSnapPointsWrapper SnapPoints { get; private set; }

        /// <summary>
        /// Property-changed is raised after the domain call returns.
        /// </summary>
        private void SetKind(RT_PCB.TRegionKind newValue)
        {
            InvokeDomainMethod(() =>
	        {
                ParentObject.SetState_Kind(newValue);
	        });

	        OnPropertyChanged(nameof(Kind));
        }

        /// <summary>
        /// Updates polygon edges
        /// </summary>
        /// <param name="newSegments">new polygon edges</param>
        public void UpdatePolyEdges(PcbPolyEdgeInterfaceWrapper[] newSegments)
        {
            // Reading PolySegments rebuilds the wrappers, so oldSegments reflects the current
            // edges.
            var oldSegments = PolySegments.ToArray();

            // A null or empty array leaves the shape unchanged.
            if (newSegments != null && newSegments.Length > 0)
            {
                InvokeDomainMethod(() =>
                {
                    var convertedRegionShape = ParentObject as RT_PCB.IPCB_RegionShape;

                    // Deletion runs in descending index order so that removing one edge does not
                    // shift the indices still to be deleted. With indices 0, 1, 2, the order is 2,
                    // 1, 0.
                    foreach (var segment in oldSegments.OrderByDescending(s => s.Index))
                    {
                        convertedRegionShape?.DeleteSegmentAt(segment.Index);
                    }

                    foreach (var segment in newSegments)
                    {
                        convertedRegionShape?.InsertSegmentAt(segment.Index);
                    }

                    var asRegion2 = ParentObject as RT_PCB.IPCB_RegionShape2;

                    // Start points are written by array position i rather than by each wrapper's
                    // Index. The angle (modulo 360) is applied through the wrapper's own wrapped
                    // edge when that edge supports CircleUtils.
                    for (int i = 0; i < newSegments.Length; i++)
                    {
                        var newSegment = asRegion2.GetState_Edge(i);

                        var wrapper = newSegments[i];
                        if (newSegment != null)
                        {
                            var pt = new RT_PCB.TCoordPoint();
                            pt.x = TranslateXCoordForSet((int)wrapper.X);
                            pt.y = TranslateYCoordForSet((int)wrapper.Y);

                            newSegment.SetState_StartPt(pt);

                            var arcInset = wrapper.WrappedObject as RT_PCB.IPCB_ShapeEdge_CircleUtils;
                            arcInset?.Set_CentralAngle(wrapper.Angle % 360);
                        }
                    }

                    convertedRegionShape?.UpdateContourFromShape(true);
                });
            }
        }

        private int GetArcApproximation()
        {
            return ParentObject.GetState_ArcApproximation();
        }

        /// <summary>
        /// The value goes through CallDomainSetter, and then property-changed is raised for
        /// ArcApproximation.
        /// </summary>
        private void SetArcApproximation(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ArcApproximation(val), newValue);

            OnPropertyChanged(nameof(ArcApproximation));
        }

        /// <summary>
        /// Location is worked out by PolygonalHelper from this polygonal object rather than read
        /// from the parent directly.
        /// </summary>
        protected override int GetLocationX()
        {
            return PolygonalHelper.GetLocationX(this);
        }

        protected override void SetLocationX(int newValue)
        {
            PolygonalHelper.SetLocationX(this, newValue);
        }

        protected override int GetLocationY()
        {
            return PolygonalHelper.GetLocationY(this);
        }

        protected override void SetLocationY(int newValue)
        {
            PolygonalHelper.SetLocationY(this, newValue);
        }

        /// <summary>
        /// Snap points are disposed before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            SnapPoints?.Dispose();

            base.Dispose(disposing);
        }

        private int GetCavityHeight()
        {
            return ParentObject.GetState_CavityHeight();
        }

        /// <summary>
        /// Written through CallDomainSetter, followed by a property-changed notification.
        /// </summary>
        private void SetCavityHeight(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_CavityHeight(val), newValue);

            OnPropertyChanged(nameof(CavityHeight));
        }

        private long GetArea()
        {
            return ParentObject.GetState_Area();
        }

        public bool IsInEditPadMode
        {
            get
            {
                // Decided by PcbHelper from the parent object and the current Layer.
                return PcbHelper.Pad.IsCustomMaskInEditMode(ParentObject, Layer);
            }
        }

        public bool IsPolySegmentsEditable => true;

        public override Guid ObjectTypeId
        {
            // Keepout regions report their own type id, so they can be told apart from plain
            // regions.
            get { return Keepout ? PcbRegionKeepOutDataObjectType : base.ObjectTypeId; }
        }

        /// <summary>
        /// Converts the integer Area to decimal for IAreaObject.
        /// </summary>
        public decimal ObjectArea => System.Convert.ToDecimal(Area);

        public PcbRegionDataObject()
        {
            OnCreating();
        }

        public PcbRegionDataObject(RT_PCB.IPCB_Region2 parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        /// <summary>
        /// Hides the base ParentObject with a cast to IPCB_Region2; it is null when the base parent
        /// is a different type.
        /// </summary>
        protected RT_PCB.IPCB_Region2 ParentObject => base.ParentObject as RT_PCB.IPCB_Region2;

        /// <summary>
        /// Fixed object id reported for every region data object.
        /// </summary>
        public override int ObjectId => 11;

        public int CavityHeight
        {
            get { return GetCavityHeight(); }
            set { SetCavityHeight(value); }
        }

        public int ArcApproximation
        {
            get { return GetArcApproximation(); }
            set { SetArcApproximation(value); }
        }

        public long Area => GetArea();

        public override IEnumerable<RT_PCB.IPCB_LayerObject> GetAvailableLayers()
        {
            // A NO_SLIVER_AREA region is limited to mechanical layers; other kinds use the base
            // layer list.
            return Kind == RT_PCB.TRegionKind.eRegionKind_NO_SLIVER_AREA
                ? EnumerateMechanicalLayers(false)
                : base.GetAvailableLayers();
        }
        /// <summary>
        /// Runs from both constructors, before any segment access. It creates the wrapper
        /// collection and picks a snap-points wrapper: one built from the parent when it exists, or
        /// from an empty string when it does not.
        /// </summary>
        private void OnCreating()
        {
            polySegments =
                new ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>(new[] { this });

            // Create light-weight wrapper for non-Melnotro model-backed objects
            SnapPoints = ParentObject == null
                ? new PcbSnapPointsWrapper(string.Empty, this)
                : new PcbSnapPointsWrapper(ParentObject, this);
        }
    }
}
