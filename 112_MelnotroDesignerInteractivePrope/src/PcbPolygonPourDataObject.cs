using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;
#if NET6_0_OR_GREATER
#nullable enable
#endif

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPolygonPourDataObject : PcbPrimitiveWithLocationDataObject, IPolygonalObject, INamedObject, IAreaObject, IPourableDataObject, IPourablePolygonDataObject
    {
        private readonly Dictionary<int, double> segmentToAngleMap = new Dictionary<int, double>();
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>? polySegments;

        public PcbPolygonPourDataObject()
        {
            OnCreating();
        }
        public PcbPolygonPourDataObject(PCBInterfaces.IPCB_Polygon2 parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }
        protected PCBInterfaces.IPCB_Polygon2? ParentObject => base.ParentObject as PCBInterfaces.IPCB_Polygon2;

        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments => GetPolySegments();

        public IPCB_RegionShape? PcbRegionShape => this.ParentObject as IPCB_RegionShape;

        public IPCB_RegionShape2? PcbRegionShape2 => this.ParentObject as IPCB_RegionShape2;

        public override int ObjectId => 10;

        public string Name
        {
            get => GetName();
            set => SetName(value);
        }

        public bool AutoGenerateName
        {
            get => GetAutoGenerateName();
            set => SetAutoGenerateName(value);
        }

        public bool IsInBoard => this.ParentObject?.GetState_InBoard() == true;

        public void MoveToXY(int x, int y)
        {
            this.ParentObject?.MoveToXY(x, y);
        }

        public TPolyHatchStyle PolyHatchStyle
        {
            get => GetPolyHatchStyle();
            set => SetPolyHatchStyle(value);
        }

        public bool RemoveIslandsByArea
        {
            get => GetRemoveIslandsByArea();
            set => SetRemoveIslandsByArea(value);
        }

        public double IslandAreaThreshold
        {
            get => GetIslandAreaThreshold();
            set => SetIslandAreaThreshold(value);
        }

        public int ArcApproximation
        {
            get => GetArcApproximation();
            set => SetArcApproximation(value);
        }

        public bool RemoveNarrowNecks
        {
            get => GetRemoveNarrowNecks();
            set => SetRemoveNarrowNecks(value);
        }

        public int NeckWidthThreshold
        {
            get => GetNeckWidthThreshold();
            set => SetNeckWidthThreshold(value);
        }

        public bool NeckWidthFromRule
        {
            get => GetNeckWidthFromRule();
            set => SetNeckWidthFromRule(value);
        }

        public int TrackWidth
        {
            get => GetTrackWidth();
            set => SetTrackWidth(value);
        }

        public int BorderWidth
        {
            get => GetBorderWidth();
            set => SetBorderWidth(value);
        }

        public int Grid
        {
            get => GetGrid();
            set => SetGrid(value);
        }

        public bool UseOctagons
        {
            get => GetUseOctagons();
            set => SetUseOctagons(value);
        }

        public int MinTrack
        {
            get => GetMinTrack();
            set => SetMinTrack(value);
        }

        public bool RemoveDead
        {
            get => GetRemoveDead();
            set => SetRemoveDead(value);
        }

        public bool PrimitiveLock
        {
            get => GetPrimitiveLock();
            set => SetPrimitiveLock(value);
        }

        public bool IgnoreViolations
        {
            get => GetIgnoreViolations();
            set => SetIgnoreViolations(value);
        }

        public TPolygonPourOver PourOver
        {
            get => GetPourOver();
            set => SetPourOver(value);
        }

        public bool OptimalVoidRotation
        {
            get => GetOptimalVoidRotation();
            set => SetOptimalVoidRotation(value);
        }

        public bool ObeyPolygonCutout
        {
            get => GetObeyPolygonCutout();
            set => SetObeyPolygonCutout(value);
        }


        private void OnCreating()
        {
            polySegments = new ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>(new[] { this });
        }

        private string GetName()
        {
            return ParentObject.GetState_Name();
        }

        private void SetName(string newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Name(val), newValue);
            OnPropertyChanged(nameof(Name));
        }

        private bool GetAutoGenerateName()
        {
            return ParentObject.GetState_AutoGenerateName();
        }

        private void SetAutoGenerateName(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_AutoGenerateName(val), newValue);
            OnPropertyChanged(nameof(AutoGenerateName));
        }
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            using (polySegments!.DeclareSuppressChangeEventsBlock())
            {
                foreach (var wrapper in polySegments)
                {
                    wrapper.WrapperPropertyChanged -= WrapperPropertyChanged;
                }
                polySegments!.Clear();
                if (PcbRegionShape2 is { } shape)
                {
                    for (int i = 0; i < shape.GetState_EdgeCount(); ++i)
                    {
                        var wrapper = new PcbPolyEdgeInterfaceWrapper(shape.GetState_Edge(i), i, this, true);
                        polySegments!.Add(wrapper);
                        wrapper.WrapperPropertyChanged += WrapperPropertyChanged;
                    }
                }
            }
            return polySegments;
        }

        private void WrapperPropertyChanged(object? sender, WrapperPropertyChangedEventArgs e)
        {
            if (ParentObject is not null)
            {
                this.InvokeDomainMethod(() =>
                {
                    if (ParentObject is IPCB_RegionShape2 shape2
                        && sender is PcbPolyEdgeInterfaceWrapper wrapper
                        && wrapper.WrappedObject is IPCB_ShapeEdge edge)
                    {
                        edge.SetState_StartPt(new TCoordPoint { x = this.TranslateXCoordForSet((int)wrapper.X), y = this.TranslateYCoordForSet((int)wrapper.Y) });
                        var angle = wrapper.Angle % 360;
                        (wrapper.WrappedObject as IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(angle);
                        shape2.UpdateContourFromShape(true);
                    }
                });
            }
        }

        private int GetPrevIndex(int vertIndex)
        {
            return DataObjects.OutlineVertices.OutlineVerticesHelper.GetPrevIndex(this, vertIndex);
        }

        private int GetNextIndex(int vertIndex)
        {
            return DataObjects.OutlineVertices.OutlineVerticesHelper.GetNextIndex(this, vertIndex);
        }

        private void UpdateEdgePointSaveCentralAngle(TCoordPoint newPt, int vertIndex, bool updateStartPoint)
        {
            DataObjects.OutlineVertices.OutlineVerticesHelper.UpdateEdgePointSaveCentralAngle(this, newPt, vertIndex, updateStartPoint);
        }

        public void InsertPolySegmentAt(int index)
        {
            this.BeginGroupUpdate();
            try
            {
                this.InvokeDomainMethod(() =>
                {
                    DataObjects.OutlineVertices.OutlineVerticesHelper.InsertPolySegmentAt(this, index);
                });
            }
            finally
            {
                this.EndGroupUpdate();
            }
        }

        public void DeletePolySegmentAt(int index)
        {
            this.BeginGroupUpdate();
            try
            {
                this.InvokeDomainMethod(() =>
                {
                    if (this.ParentObject as IPCB_RegionShape is { } shape)
                    {
                        shape.DeleteSegmentAt(index);
                        shape.UpdateContourFromShape(true);
                    }
                });
            }
            finally
            {
                this.EndGroupUpdate();
            }
        }

        public void ImportVertices(IReadOnlyList<OutlineVertexData> vertices)
        {
            this.InvokeDomainMethod(() => DataObjects.OutlineVertices.OutlineVerticesHelper.ImportVertices(this, vertices));
        }

        public void PasteVerticesData(int pasteVertIndex, OutlineVertexData[] vertexPasteDataArr)
        {
            this.InvokeDomainMethod(() => DataObjects.OutlineVertices.OutlineVerticesHelper.PasteVerticesData(this, pasteVertIndex, vertexPasteDataArr));
        }

        public int GetX(int vertIndex)
        {
            return this.TranslateXCoordForGet(this.PcbRegionShape2!.GetState_Edge(vertIndex).GetState_StartPt().x);
        }

        public int GetY(int vertIndex)
        {
            return this.TranslateYCoordForGet(this.PcbRegionShape2!.GetState_Edge(vertIndex).GetState_StartPt().y);
        }

        public double GetAngle(int vertIndex)
        {
            return ((IPCB_ShapeEdge_CircleUtils)this.PcbRegionShape2!.GetState_Edge(vertIndex)).Get_CentralAngle();
        }

        public void SetX(int x, int vertIndex)
        {
            this.InvokeDomainMethod(() =>
            {
                var pt = this.PcbRegionShape2!.GetState_Edge(vertIndex).GetState_StartPt();
                pt.x = this.TranslateXCoordForSet(x);
                UpdateEdgePointSaveCentralAngle(pt, vertIndex, true);
                UpdateEdgePointSaveCentralAngle(pt, this.GetPrevIndex(vertIndex), false);
            });
        }

        public void SetY(int y, int vertIndex)
        {
            this.InvokeDomainMethod(() =>
            {
                var pt = this.PcbRegionShape2!.GetState_Edge(vertIndex).GetState_StartPt();
                pt.y = this.TranslateYCoordForSet(y);
                UpdateEdgePointSaveCentralAngle(pt, vertIndex, true);
                UpdateEdgePointSaveCentralAngle(pt, this.GetPrevIndex(vertIndex), false);
            });
        }

        public void SetAngle(double angle, int vertIndex)
        {
            this.InvokeDomainMethod(() =>
            {
                ((IPCB_ShapeEdge_CircleUtils)this.PcbRegionShape2!.GetState_Edge(vertIndex)).Set_CentralAngle(angle);
            });
        }

        public int VertexCount => (this.ParentObject as IPCB_RegionShape)?.GetState_ShapeSegmentCount() ?? 0;

        public bool IsPolygonPourInvalid => this.ParentObject?.GetState_CopperPourInvalid() ?? false;
        public bool InBoard => this.ParentObject?.GetState_InBoard() ?? false;
        public PolygonPourFillMode FillMode { get => GetFillMode(); set => SetFillMode(value); }

        private PolygonPourFillMode GetFillMode()
        {
            return ParentObject!.GetState_PolyHatchStyle().ToPolygonPourFillMode();
        }

        private void SetFillMode(PolygonPourFillMode newValue)
        {
            CallDomainSetter(val => ParentObject!.SetState_PolyHatchStyle(val),
                PolygonPourFillModeHelper.ToPolyHatchStyle(newValue, PolygonPourHatchingStyle.HatchStyleHorizontal));
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(FillMode));
        }
        public PolygonPourHatchingStyle? HatchingStyle { get => GetHatchingStyle(); set => SetHatchingStyle(value); }

        private PolygonPourHatchingStyle GetHatchingStyle()
        {
            return ParentObject!.GetState_PolyHatchStyle().ToPolygonPourHatchingStyle();
        }

        private void SetHatchingStyle(PolygonPourHatchingStyle? newValue)
        {
            if (newValue is not null)
            {
                CallDomainSetter(val => ParentObject!.SetState_PolyHatchStyle(val),
                    PolygonPourFillModeHelper.ToPolyHatchStyle(PolygonPourFillMode.Hatched, newValue.Value));
                OnPropertyChanged(nameof(HatchingStyle));
            }
        }
        public PolygonPourPadSurroundMode? PolygonPourPadSurroundMode { get => GetPolygonPourPadSurroundMode(); set => SetPolygonPourPadSurroundMode(value); }

        private PolygonPourPadSurroundMode GetPolygonPourPadSurroundMode()
        {
            return ParentObject!.GetState_UseOctagons().ToPolygonPourPadSurroundMode();
        }

        private void SetPolygonPourPadSurroundMode(PolygonPourPadSurroundMode? newValue)
        {
            if (newValue is not null)
            {
                CallDomainSetter(val => ParentObject!.SetState_UseOctagons(val),
                    PolygonPourPadSurroundModeHelper.ToBool(newValue.Value));
                OnPropertyChanged(nameof(PolygonPourPadSurroundMode));
            }
        }

        private TPolyHatchStyle GetPolyHatchStyle()
        {
            return ParentObject.GetState_PolyHatchStyle();
        }

        private void SetPolyHatchStyle(TPolyHatchStyle newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_PolyHatchStyle(val), newValue);
            OnPropertyChanged(nameof(PolyHatchStyle));
        }

        private bool GetRemoveIslandsByArea()
        {
            return ParentObject.GetState_RemoveIslandsByArea();
        }

        private void SetRemoveIslandsByArea(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RemoveIslandsByArea(val), newValue);
            OnPropertyChanged(nameof(RemoveIslandsByArea));
        }

        private double GetIslandAreaThreshold()
        {
            return ParentObject.GetState_IslandAreaThreshold();
        }

        private void SetIslandAreaThreshold(double newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_IslandAreaThreshold(val), newValue);
            OnPropertyChanged(nameof(IslandAreaThreshold));
        }

        private int GetArcApproximation()
        {
            return ParentObject.GetState_ArcApproximation();
        }

        private void SetArcApproximation(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ArcApproximation(val), newValue);
            OnPropertyChanged(nameof(ArcApproximation));
        }

        private bool GetRemoveNarrowNecks()
        {
            return ParentObject.GetState_RemoveNarrowNecks();
        }

        private void SetRemoveNarrowNecks(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RemoveNarrowNecks(val), newValue);
            OnPropertyChanged(nameof(RemoveNarrowNecks));
        }

        private int GetNeckWidthThreshold()
        {
            return ParentObject.GetState_NeckWidthThreshold();
        }

        private void SetNeckWidthThreshold(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_NeckWidthThreshold(val), newValue);
            OnPropertyChanged(nameof(NeckWidthThreshold));
        }

        private bool GetNeckWidthFromRule()
        {
            return ParentObject.GetState_NeckWidthFromRule();
        }

        private void SetNeckWidthFromRule(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_NeckWidthFromRule(val), newValue);
            OnPropertyChanged(nameof(NeckWidthFromRule));
        }

        private int GetTrackWidth()
        {
            return ParentObject.GetState_TrackSize();
        }

        private void SetTrackWidth(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_TrackSize(val), newValue);
            OnPropertyChanged(nameof(TrackWidth));
        }

        private int GetBorderWidth()
        {
            return ParentObject.GetState_BorderWidth();
        }

        private void SetBorderWidth(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BorderWidth(val), newValue);
            OnPropertyChanged(nameof(BorderWidth));
        }

        private int GetGrid()
        {
            return ParentObject.GetState_Grid();
        }

        private void SetGrid(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Grid(val), newValue);
            OnPropertyChanged(nameof(Grid));
        }

        private bool GetUseOctagons()
        {
            return ParentObject.GetState_UseOctagons();
        }

        private void SetUseOctagons(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_UseOctagons(val), newValue);
            OnPropertyChanged(nameof(UseOctagons));
        }

        private int GetMinTrack()
        {
            return ParentObject.GetState_MinTrack();
        }

        private void SetMinTrack(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_MinTrack(val), newValue);
            OnPropertyChanged(nameof(MinTrack));
        }

        private bool GetRemoveDead()
        {
            return ParentObject.GetState_RemoveDead();
        }

        private void SetRemoveDead(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_RemoveDead(val), newValue);
            OnPropertyChanged(nameof(RemoveDead));
        }

        private bool GetPrimitiveLock()
        {
            return ParentObject.GetState_PrimitiveLock();
        }

        private void SetPrimitiveLock(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_PrimitiveLock(val), newValue);
            OnPropertyChanged(nameof(PrimitiveLock));
        }

        private bool GetIgnoreViolations()
        {
            return ParentObject.GetState_IgnoreViolations();
        }

        private void SetIgnoreViolations(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_IgnoreViolations(val), newValue);
            OnPropertyChanged(nameof(IgnoreViolations));
        }

        private TPolygonPourOver GetPourOver()
        {
            return ParentObject.GetState_PourOver();
        }

        private void SetPourOver(TPolygonPourOver newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_PourOver(val), newValue);
            OnPropertyChanged(nameof(PourOver));
        }

        private bool GetOptimalVoidRotation()
        {
            return ParentObject.GetState_OptimalVoidRotation();
        }

        private void SetOptimalVoidRotation(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_OptimalVoidRotation(val), newValue);
            OnPropertyChanged(nameof(OptimalVoidRotation));
        }

        private bool GetObeyPolygonCutout()
        {
            return ParentObject.GetState_ObeyPolygonCutout();
        }

        private void SetObeyPolygonCutout(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_ObeyPolygonCutout(val), newValue);
            OnPropertyChanged(nameof(ObeyPolygonCutout));
        }
        public IEnumerable<PcbLayerWrapper> GetPossibleLayers()
        {
            return this.GetLayerListInDisplayOrder(true, false, true, true, false, true, false, false, false);
        }

        public bool IsCoverlay
        {
            get
            {
                var layer = new global::PCB.V7_Layer(this.Layer);
                return layer.IsCoverlayOutlineLayer();
            }
        }

        public double Area => (this.ParentObject as IPCB_AreaCalculation)?.GetState_Area() ?? 0;

        public decimal ObjectArea => Convert.ToDecimal(this.Area);

        public bool IsPolySegmentsEditable => true;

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

        public bool IsAutostartRepourOnNotification { get; set; }

        private TPolygonRepourMode? oldMode;

        public void PolygonPourBeginGroupUpdate()
        {
            if (this.SystemOptions is { } systemOptions)
            {
                if (!this.oldMode.HasValue)
                {
                    this.oldMode = systemOptions.GetState_PolygonRepour();
                }
                systemOptions.SetState_PolygonRepour(TPolygonRepourMode.eNeverRepour);
            }

            this.ParentObject!.BeginModify();
            (this.ParentObject as IPCB_Primitive2)?.Import_FromUser_PreProcess();
        }

        public override void BeginGroupUpdate()
        {
            base.BeginGroupUpdate();

            this.PolygonPourBeginGroupUpdate();
        }

        public void PolygonPourEndGroupUpdate()
        {
            this.ParentObject?.ResetPolygonState();


            this.ParentObject!.EndModify();

            if (!this.IsPrimitiveDefaults)
            {
                this.Board.ViewManager_GraphicallyInvalidatePrimitive(this.ParentObject!);
            }
            (this.ParentObject as IPCB_Primitive2)?.Import_FromUser_PostProcess();


            if (this.oldMode is not null)
            {
                this.SystemOptions?.SetState_PolygonRepour(oldMode.Value);
                this.oldMode = null;
            }
        }

        public override void EndGroupUpdate()
        {
            this.PolygonPourEndGroupUpdate();
            base.EndGroupUpdate();
        }

        public override void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor)
        {
            if (commandDescriptor is ChangePcbPolygonSegmentAccumulableCommandDescriptor changePolySegmentAccumulableCommandDescriptor)
            {
                this.PolySegmentPropertyChanged(changePolySegmentAccumulableCommandDescriptor.Wrapper);
            }
            if (commandDescriptor is AddPcbPolygonSegmentAccumulableCommandDescriptor addPolySegmentAccumulableCommandDescriptor)
            {
                this.AddPolySegment(addPolySegmentAccumulableCommandDescriptor.Wrapper);

            }
            if (commandDescriptor is RemovePcbPolygonSegmentAccumulableCommandDescriptor removePolySegmentAccumulableCommandDescriptor)
            {
                this.RemovePolySegment(removePolySegmentAccumulableCommandDescriptor.Wrapper);
            }
        }

        public override void ApplyCumulativeChanges()
        {
            this.ApplyPostponedChanges();

            base.ApplyCumulativeChanges();
        }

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

        private void RemovePostponedEdgeAngleChanges(int edgeIndex)
        {
            if (segmentToAngleMap.ContainsKey(edgeIndex))
            {
                segmentToAngleMap.Remove(edgeIndex);
            }
        }

        private void ApplyPostponedChanges()
        {
            if (this.ParentObject is not null)
            {
                this.BeginGroupUpdate();
                try
                {
                    this.InvokeDomainMethod(() =>
                    {
                        var shape = ParentObject as IPCB_RegionShape2;
                        foreach (KeyValuePair<int, double> entry in segmentToAngleMap)
                        {
                            (shape!.GetState_Edge(entry.Key) as IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(entry.Value);
                        }
                        shape?.UpdateContourFromShape(true);
                    });
                }
                finally
                {
                    segmentToAngleMap.Clear();
                    this.EndGroupUpdate();
                }
            }
        }

        private void AddPolySegment(object? sender)
        {
            if (this.ParentObject is not null)
            {
                this.BeginGroupUpdate();
                try
                {
                    this.InvokeDomainMethod(() =>
                    {
                        if (ParentObject as IPCB_RegionShape is { } shape)
                        {
                            if (this.ParentObject as IPCB_RegionShape2 is { } shape2)
                            {
                                if (sender is PcbPolyEdgeInterfaceWrapper wrapper && wrapper != null)
                                {
                                    if (wrapper.IsNewWrapper)
                                    {
                                        if (ParentObject as IPCB_RegionShape is { } shape3)
                                        {
                                            shape3.InsertSegmentAt(wrapper.OriginalIndex);
                                        }

                                        var edge = shape2.GetState_Edge(wrapper.OriginalIndex);

                                        if (edge != null)
                                        {
                                            edge.SetState_StartPt(new TCoordPoint { x = this.TranslateXCoordForSet((int)wrapper.X), y = this.TranslateYCoordForSet((int)wrapper.Y) });
                                            var angle = wrapper.Angle % 360;
                                            (edge as IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(0);
                                            PostponeEdgeAngleChanges(wrapper.OriginalIndex, angle);
                                            shape2.UpdateContourFromShape(true);
                                        }
                                    }
                                }
                            }
                        }
                    });
                }
                finally
                {
                    this.EndGroupUpdate();
                }
            }
        }

        private void RemovePolySegment(object? sender)
        {
            this.BeginGroupUpdate();
            try
            {
                this.InvokeDomainMethod(() =>
                {
                    var shape = ParentObject as IPCB_RegionShape;
                    if (sender is PcbPolyEdgeInterfaceWrapper wrapper && wrapper != null)
                    {
                        shape?.DeleteSegmentAt(wrapper.OriginalIndex);
                        RemovePostponedEdgeAngleChanges(wrapper.OriginalIndex);
                        shape?.UpdateContourFromShape(true);
                    }
                });
            }
            finally
            {
                this.EndGroupUpdate();
            }
        }

        private void PolySegmentPropertyChanged(object? sender)
        {
            if (this.ParentObject is not null)
            {
                BeginGroupUpdate();
                try
                {
                    this.InvokeDomainMethod(() =>
                    {
                        if (ParentObject as IPCB_RegionShape2 is { } shape2)
                        {
                           var wrapper = sender as PcbPolyEdgeInterfaceWrapper;
                           var edge = shape2.GetState_Edge(wrapper.OriginalIndex);
                           if (edge is not null)
                           {
                              edge.SetState_StartPt(new TCoordPoint {x =this.TranslateXCoordForSet((int)wrapper.X) ,y =this.TranslateYCoordForSet((int)wrapper.Y ) });
                               var angle = wrapper.Angle % 360;
                               (edge as IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(0);
                               PostponeEdgeAngleChanges(wrapper.OriginalIndex, angle);
                               shape2.UpdateContourFromShape(true);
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
    }
}
