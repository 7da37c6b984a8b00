/*
 * Supplies a second set of key strings under the same field names as RegistryKeyConstants, so a
 * caller can select the key for an object kind from either class with one field name. Most values
 * end in ViewModel. This class has no Board, Board3d, ConnectionLine or Library field, so code
 * that reaches both classes by field name cannot use those kinds here.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    /// <summary>
    /// This constant class contains literals for finding the "dataObjectRegistryKey"
    /// </summary>
    internal class RegistryKeyForModalDialogConstants
    {
        /// <summary>
        /// Values are verbatim strings, not derived from field names; for example, Rectangle maps
        /// to PcbRectangleToolViewModel.
        /// </summary>
        public const string Pad = "PcbPadViewModel";
        public const string Via = "PcbViaViewModel";
        public const string ViaStitching = "PcbViaStitchingViewModel";
        public const string ViaShielding = "PcbViaShieldingViewModel";
        public const string Track = "PcbTrackViewModel";
        public const string Arc = "PcbArcViewModel";
        public const string Fill = "PcbFillViewModel";
        public const string Region = "PcbRegionViewModel";
        public const string SplitPlane = "PcbSplitPlaneViewModel";
        public const string PolygonPour = "PcbPolygonPourViewModel";
        public const string Rectangle = "PcbRectangleToolViewModel";
        public const string Room = "PcbRoomViewModel";
        public const string Text = "PcbTextViewModel";
        public const string Accordion = "PcbAccordionViewModel";
        public const string Component = "PcbComponentViewModel";
        public const string Net = "PcbNetViewModel";
        public const string Body3d = "Pcb3DBodyViewModel";
        /// <summary>
        /// ReuseBlock keeps the same string as its RegistryKeyConstants counterpart.
        /// </summary>
        public const string ReuseBlock = "PcbReuseBlock";
        public const string DrillTable = "PcbDrillTableViewModel";
        public const string LayerStackTable = "PcbLayerStackTableViewModel";
        public const string Bend = "PcbBendViewModel";
        /// <summary>
        /// The dimension keys from here through RadialDiameterDimension, plus BoardRegion, carry no
        /// ViewModel suffix. None of them can be formed by appending ViewModel to the kind name.
        /// </summary>
        public const string BaselineDimension = "PcbBaselineDimension";
        public const string LinearDimension = "PcbLinearDimension";
        public const string LinearDiameterDimension = "PcbLinearDiameterDimension";
        public const string AngularDimension = "PcbAngularDimension";
        public const string CenterDimension = "PcbCenterDimension";
        public const string OrdinateDimension = "PcbOrdinateDimension";
        public const string LeaderDimension = "PcbLeaderDimension";
        public const string OriginalDimension = "PcbOriginalDimension";
        public const string RadialDimension = "PcbRadialDimension";
        public const string RadialDiameterDimension = "PcbRadialDiameterDimension";
        public const string BoardRegion = "PcbBoardRegion";
        public const string DesignView = "PcbDesignViewViewModel";
        public const string EmbeddedBoardArray = "PcbEmbeddedBoardArrayViewModel";
        /// <summary>
        /// The interactive process keys end in InteractiveProcessViewModel, and MultiRouting again
        /// spells its stem as MultiRoute.
        /// </summary>
        public const string Routing = "PcbRoutingInteractiveProcessViewModel";
        public const string DiffPairRouting = "PcbDiffPairRoutingInteractiveProcessViewModel";
        /// <summary>
        /// FaceFilling, AutoLengthTuning and OleObject hold the same strings as in
        /// RegistryKeyConstants.
        /// </summary>
        public const string FaceFilling = "PcbFaceFilling";
        public const string AutoLengthTuning = "PcbAutoLengthTuning";
        public const string OleObject = "PcbOleObject";
        public const string MultiRouting = "PcbMultiRouteInteractiveProcessViewModel";
        public const string InteractiveSliding = "PcbSlidingInteractiveProcessViewModel";
        public const string InteractiveViaDragging = "PcbViaDraggingInteractiveProcessViewModel"; 
    }
}
