/*
 * Wraps a native PCB confinement-constraint room for the interactive property editor and exposes
 * its name, location and outline edges as bindable properties. Reads go straight to the native
 * object. Writes go through the base class's InvokeDomainMethod or CallDomainSetter. The outline
 * is shown as a collection of edge wrappers that is rebuilt from the native region shape on every
 * read. This object subscribes to each wrapper, so editing a wrapper writes its start point and
 * central angle back to the native edge. Vertex coordinates pass through the base
 * TranslateXCoordForGet/Set and TranslateYCoordForGet/Set methods in both directions.
 */
using System.Collections.Generic;
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Most members expect a parent that is a confinement constraint and also implements the
    /// region-shape interfaces. The casts below give null otherwise, and members without a null
    /// check then throw NullReferenceException.
    /// </summary>
    public class PcbRoomDataObject : PcbPrimitiveWithLocationDataObject, IPolygonalObject,
        Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.INamedObject
    {
        #region Constructors
        /// <summary>
        /// The same collection instance is created once in OnCreating and refilled in place by
        /// GetPolySegments, so anything bound to PolySegments keeps the same object reference.
        /// </summary>
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments;

        /// <summary>
        /// Parameterless construction leaves no parent, so ParentObject is null and only
        /// null-guarded members such as IsInBoard, MoveToXY and GetBoard can be used.
        /// </summary>
        public PcbRoomDataObject()
        {
            OnCreating();
        }

        public PcbRoomDataObject(RT_PCB.IPCB_ConfinementConstraint parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        #endregion

        #region CasualProperties
        /// <summary>
        /// The cast hides the base property and is null when the base parent is not a confinement
        /// constraint.
        /// </summary>
        protected RT_PCB.IPCB_ConfinementConstraint ParentObject => base.ParentObject as RT_PCB.IPCB_ConfinementConstraint;

        #endregion

        #region DataModel Schema

        public override int ObjectId => 16;

        #region OverridedProperties

        /// <inheritdoc/>
        public override RT_PCB.IPCB_Board GetBoard()
        {
            return ParentObject?.GetState_Board();
        }

        protected override int GetLocationX()
        {
            return PolygonalHelper.GetLocationX(this);
        }

        protected override void SetLocationX(int newValue)
        {
            // The room moves by a delta rather than to an absolute point. For example, if the
            // reported location is 1000, the new value is 1500 and the bounding rectangle's x1 is
            // 200, then delta is 500 and the room is moved to (700, y1).
            int delta = newValue - GetLocationX();
            Basic.TCoordRect pcbBoundingRectangle = ParentObject.GetState_BoundingRectangle();
            int x = pcbBoundingRectangle.x1;
            int y = pcbBoundingRectangle.y1;
            int updatedX = x + delta;

            // For a room that is in a PCB library but not in a board, LibraryBoardOrigin is
            // subtracted from the target coordinate before moving. SetLocationY makes the same
            // split on the y axis, keeping x1.
            if (this.IsInPcbLibrary == true && this.IsInBoard == false)
            {
                MoveToXY(updatedX - LibraryBoardOrigin, y);
            }
            else
            {
                MoveToXY(updatedX, y);
            }
        }

        protected override int GetLocationY()
        {
            return PolygonalHelper.GetLocationY(this);
        }

        protected override void SetLocationY(int newValue)
        {
            int delta = newValue - GetLocationY();
            Basic.TCoordRect pcbBoundingRectangle = ParentObject.GetState_BoundingRectangle();
            int x = pcbBoundingRectangle.x1;
            int y = pcbBoundingRectangle.y1;
            int updatedY = y + delta;

            if (this.IsInPcbLibrary == true && this.IsInBoard == false)
            {
                MoveToXY(x, updatedY - LibraryBoardOrigin);
            }
            else
            {
                MoveToXY(x, updatedY);
            }
        }
        #endregion

        #region Properties

        public string Name
        {
            get { return GetName(); }
            set { SetName(value); }
        }
        #endregion

        /// <summary>
        /// Every read rebuilds the wrappers through GetPolySegments, so reading this property also
        /// resets the event subscriptions.
        /// </summary>
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments => this.GetPolySegments();// 242791
        public RT_PCB.IPCB_RegionShape PcbRegionShape => this.ParentObject as RT_PCB.IPCB_RegionShape;
        // #129173 
        public RT_PCB.IPCB_RegionShape2 PcbRegionShape2 => this.ParentObject as RT_PCB.IPCB_RegionShape2;

        private void OnCreating()
        {
            this.polySegments = new ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>(new[] { this });
        }
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            // Change events are suppressed while the collection is emptied and refilled, so
            // listeners do not see each Clear and Add.
            using (polySegments.DeclareSuppressChangeEventsBlock())
            {
                foreach (var polySegment in polySegments)
                {
                    // Old wrappers are detached before Clear, so edits made through stale wrappers
                    // no longer reach WrapperPropertyChanged.
                    polySegment.WrapperPropertyChanged -= WrapperPropertyChanged;
                }

                polySegments.Clear();
                RT_PCB.IPCB_RegionShape2 regionShape2 = this.ParentObject as RT_PCB.IPCB_RegionShape2;

                // If the parent does not implement the second region-shape interface, the
                // collection stays empty. Otherwise one wrapper is created per edge, with indices
                // from 0 to EdgeCount - 1.
                if (regionShape2 != null)
                {
                    for (int i = 0; i <= regionShape2.GetState_EdgeCount() - 1; i++)
                    {
                        PcbPolyEdgeInterfaceWrapper curSegment = new PcbPolyEdgeInterfaceWrapper(regionShape2.GetState_Edge(i), i, this);
                        polySegments.Add(curSegment);
                        curSegment.WrapperPropertyChanged += WrapperPropertyChanged;
                    }
                }
            }
            return polySegments;
        }

        public bool IsInBoard
        {
            get
            {
                return ParentObject?.GetState_InBoard() ?? false;
            }
        }

        /// <summary>
        /// Both members return fixed values: segments are reported as not editable, and the vertex
        /// count is reported as zero whatever the native edge count is.
        /// </summary>
        public bool IsPolySegmentsEditable => false; // #242791
        public int VertexCount => 0; // #242791


        // #242791
        public void MoveToXY(int x, int y)
        {
            // The call is null-guarded, so a parentless instance ignores the move.
            ParentObject?.MoveToXY(x, y);//241826
        }

        public void InsertPolySegmentAt(int index) =>
            InvokeDomainMethod(() => OutlineVerticesHelper.InsertPolySegmentAt(this, index));

        /// <summary>
        /// Deletion removes the native segment and then recomputes the contour from the shape. Both
        /// calls are skipped when the parent is not a region shape.
        /// </summary>
        public void DeletePolySegmentAt(int index) =>
            InvokeDomainMethod(() =>
            {
                var regionShape = ParentObject as RT_PCB.IPCB_RegionShape;
                regionShape?.DeleteSegmentAt(index);
                regionShape?.UpdateContourFromShape(true);
            });

        /// <summary>
        /// Any property change on any edge wrapper writes back both the point and the angle,
        /// whichever property actually changed.
        /// </summary>
        private void WrapperPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
        {
            if (ParentObject != null)
            {
                this.InvokeDomainMethod(() =>
                {
                    var pcbRegionSHape2 = ParentObject as RT_PCB.IPCB_RegionShape2;

                    if (pcbRegionSHape2 != null)
                    {
                        PcbPolyEdgeInterfaceWrapper pcbVertexInterfaceWrapper = sender as PcbPolyEdgeInterfaceWrapper;
                        RT_PCB.IPCB_ShapeEdge polyEdge = pcbVertexInterfaceWrapper?.WrappedObject as RT_PCB.IPCB_ShapeEdge;
                        if (polyEdge != null)
                        {
                            // The wrapper's X and Y are cast to int, which truncates any fraction.
                            // They are then translated to native coordinates and stored as the
                            // edge's start point.
                            polyEdge.SetState_StartPt(new RT_PCB.TCoordPoint { x = this.TranslateXCoordForSet((int)pcbVertexInterfaceWrapper.X), y = this.TranslateYCoordForSet((int)pcbVertexInterfaceWrapper.Y) });
                            // The C# remainder keeps the sign: 450 becomes 90 and 720 becomes 0,
                            // but -30 stays -30. The angle is set only when the edge implements
                            // the circle-utilities interface.
                            double normalizedAngle = pcbVertexInterfaceWrapper.Angle % 360;
                            (pcbVertexInterfaceWrapper.WrappedObject as RT_PCB.IPCB_ShapeEdge_CircleUtils)?.Set_CentralAngle(normalizedAngle);
                        }
                    }
                });
            }
        }

        private int GetPrevIndex(int vertIndex) =>
            OutlineVerticesHelper.GetPrevIndex(this, vertIndex);


        private void UpdateEdgePointSaveCentralAngle(RT_PCB.TCoordPoint newPt, int vertIndex, bool updateStartPoint) =>
                    OutlineVerticesHelper.UpdateEdgePointSaveCentralAngle(this, newPt, vertIndex, updateStartPoint);

        #endregion
        #region DataModel Methods

        #region OutlineVertices
        /// <summary>
        /// Import vertices data.
        /// </summary>
        public void ImportVertices(IReadOnlyList<OutlineVertexData> vertices) =>
            InvokeDomainMethod(() =>
            {
                OutlineVerticesHelper.ImportVertices(this, vertices);
            });

        /// <summary>
        /// Paste saved Vertices data.
        /// Paste into location with index. Ignore incopatible items.
        /// </summary>
        public void PasteVerticesData(int pasteVertIndex, OutlineVertexData[] vertexPasteDataArr) =>
            InvokeDomainMethod(() =>
            {
                OutlineVerticesHelper.PasteVerticesData(this, pasteVertIndex, vertexPasteDataArr);
            });

        /// <summary>
        /// Vertex i is the start point of edge i. It is read through PcbRegionShape2 without a null
        /// check and translated to editor coordinates.
        /// </summary>
        public int GetX(int vertIndex)
        {
            return TranslateXCoordForGet(this.PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt().x);
        }

        public int GetY(int vertIndex)
        {
            return TranslateYCoordForGet(this.PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt().y);
        }

        public double GetAngle(int vertIndex)
        {
            // This is a direct cast, so an edge that does not implement the circle-utilities
            // interface raises InvalidCastException.
            return ((RT_PCB.IPCB_ShapeEdge_CircleUtils)this.PcbRegionShape2.GetState_Edge(vertIndex)).Get_CentralAngle();
        }

        public void SetX(int x, int vertIndex)
        {
            this.InvokeDomainMethod(() =>
            {
                // The y value is kept from the current start point. The new point is passed to the
                // edge at vertIndex with updateStartPoint true, and to the edge at GetPrevIndex
                // with updateStartPoint false, so the neighbouring edge is updated in the same
                // call.
                RT_PCB.TCoordPoint newPoint = this.PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt();
                newPoint.x = this.TranslateXCoordForSet(x);
                UpdateEdgePointSaveCentralAngle(newPoint, vertIndex, true);//195173
                UpdateEdgePointSaveCentralAngle(newPoint, this.GetPrevIndex(vertIndex), false);//195173
            });
        }

        public void SetY(int y, int vertIndex)
        {
            this.InvokeDomainMethod(() =>
            {
                // Same two-edge update as SetX, but x is kept and y is replaced.
                RT_PCB.TCoordPoint newPoint = this.PcbRegionShape2.GetState_Edge(vertIndex).GetState_StartPt();
                newPoint.y = this.TranslateYCoordForSet(y);
                UpdateEdgePointSaveCentralAngle(newPoint, vertIndex, true);//195173
                UpdateEdgePointSaveCentralAngle(newPoint, this.GetPrevIndex(vertIndex), false);//195173
            });
        }

        /// <summary>
        /// The angle is passed as given, without the modulo 360 that WrapperPropertyChanged
        /// applies.
        /// </summary>
        public void SetAngle(double angle, int vertIndex)
        {
            this.InvokeDomainMethod(() =>
            {
                ((RT_PCB.IPCB_ShapeEdge_CircleUtils)this.PcbRegionShape2.GetState_Edge(vertIndex)).Set_CentralAngle(angle);
            });
        }

        #endregion


        #region Name
        private string GetName()
        {
            // There is no null check, so reading Name on a parentless instance throws
            // NullReferenceException.
            return ParentObject.GetState_Name();
        }

        private void SetName(string newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Name(val), newValue);
            // The notification is raised after the setter returns, so bindings re-read Name from
            // the native object. The string must match the property name.
            OnPropertyChanged("Name");
        }



        #endregion

        #endregion
    }
}
