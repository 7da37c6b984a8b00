/*
 * Lists the key strings for PCB data object kinds, one const field per kind. Const values are
 * copied into each place that uses them at compile time, so any code referencing a changed value
 * must be rebuilt. Renaming a field leaves the key unchanged, but editing a value changes which
 * registry entry a lookup finds.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    // In this class RegistryKeys of PcbDataObjects are defined.
    // This keys are used to find "DataObjectViewModel" in IdContainer with appropriate view for DataObject.
    internal class RegistryKeyConstants
    {
        /// <summary>
        /// Most values follow the pattern Pcb plus a name plus DataObject, but each key is written
        /// out verbatim rather than built from the field name. For example, the Rectangle field
        /// maps to PcbRectangleToolDataObject.
        /// </summary>
        public const string Pad = "PcbPadDataObject";
        public const string Via = "PcbViaDataObject";
        public const string ViaStitching = "PcbViaStitchingDataObject";
        public const string ViaShielding = "PcbViaShieldingDataObject";
        public const string Track = "PcbTrackDataObject";
        public const string Arc = "PcbArcDataObject";
        public const string Fill = "PcbFillDataObject";
        public const string Region = "PcbRegionDataObject";
        public const string SplitPlane = "PcbSplitPlaneDataObject";
        public const string PolygonPour = "PcbPolygonPourDataObject";
        public const string Rectangle = "PcbRectangleToolDataObject";
        public const string Room = "PcbRoomDataObject";
        public const string Text = "PcbTextDataObject";
        public const string Accordion = "PcbAccordionDataObject";
        public const string Component = "PcbComponentDataObject";
        public const string Net = "PcbNetDataObject";
        /// <summary>
        /// Body3d puts 3D before Body in its key, while Board3d further down puts it after Board.
        /// </summary>
        public const string Body3d = "Pcb3DBodyDataObject";
        /// <summary>
        /// ReuseBlock, FaceFilling, AutoLengthTuning, OleObject and ConnectionLine carry no
        /// DataObject suffix. The first four also hold exactly the same strings as the like-named
        /// fields of RegistryKeyForModalDialogConstants.
        /// </summary>
        public const string ReuseBlock = "PcbReuseBlock";
        public const string Board = "PcbBoardDataObject";
        public const string DrillTable = "PcbDrillTableDataObject";
        public const string LayerStackTable = "PcbLayerStackTableDataObject";
        public const string Bend = "PcbBendDataObject";
        public const string BaselineDimension = "PcbBaselineDimensionDataObject";
        public const string LinearDimension = "PcbLinearDimensionDataObject";
        public const string LinearDiameterDimension = "PcbLinearDiameterDimensionDataObject";
        public const string AngularDimension = "PcbAngularDimensionDataObject";
        public const string CenterDimension = "PcbCenterDimensionDataObject";
        public const string OrdinateDimension = "PcbOrdinateDimensionDataObject";
        public const string LeaderDimension = "PcbLeaderDimensionDataObject";
        public const string OriginalDimension = "PcbOriginalDimensionDataObject";
        public const string RadialDimension = "PcbRadialDimensionDataObject";
        public const string RadialDiameterDimension = "PcbRadialDiameterDimensionDataObject";
        public const string BoardRegion = "PcbBoardRegionDataObject";
        public const string DesignView = "PcbDesignViewDataObject";
        public const string EmbeddedBoardArray = "PcbEmbeddedBoardArrayDataObject";
        /// <summary>
        /// Routing, DiffPairRouting, MultiRouting, InteractiveSliding and InteractiveViaDragging
        /// end in InteractiveProcessDataObject. MultiRouting's key spells the stem as MultiRoute.
        /// </summary>
        public const string Routing = "PcbRoutingInteractiveProcessDataObject";
        public const string DiffPairRouting = "PcbDiffPairRoutingInteractiveProcessDataObject";
        public const string Board3d = "PcbBoard3DDataObject";
        public const string FaceFilling = "PcbFaceFilling";
        public const string AutoLengthTuning = "PcbAutoLengthTuning";
        public const string OleObject = "PcbOleObject";
        public const string ConnectionLine = "PcbConnectionLine";
        public const string Library = "PcbLibraryDataObject";
        public const string MultiRouting = "PcbMultiRouteInteractiveProcessDataObject";
        public const string InteractiveSliding = "PcbSlidingInteractiveProcessDataObject";
        public const string InteractiveViaDragging = "PcbViaDraggingInteractiveProcessDataObject";
    }
}
