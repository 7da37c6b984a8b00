namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    /// <summary>
    /// Constants regarding help topic names..
    /// </summary>
    public static class HelpTopicsConstants
    {
        /// <summary>
        /// Constant for Pad help topic.
        /// </summary>
        public const string Pad = "PcbPad";

        /// <summary>
        /// Constant for Via help topic.
        /// </summary>
        public const string Via = "PcbVia";

        /// <summary>
        /// Constant for ViaStitching help topic.
        /// </summary>
        public const string ViaStitching = "PcbViaStitching";

        /// <summary>Constant for Via help topic.</summary>
        public const string ViaShielding = "PcbViaShielding";

        /// <summary>Constant for Track help topic.</summary>
        public const string Track = "PcbTrack";

        /// <summary>
        /// Constant for Arc help topic.
        /// </summary>
        public const string Arc = "PcbArc";

        /// <summary>
        /// Constant for Fill help topic.
        /// </summary>
        public const string Fill = "PcbFill";

        /// <summary>
        /// Constant for Region help topic.
        /// </summary>
        public const string Region = "PcbRegion";

        /// <summary>
        /// Constant for SplitPlane help topic.
        /// </summary>
        public const string SplitPlane = "PcbSplitPlane";

        /// <summary>
        /// Constant for SplitPlane help topic.
        /// </summary>
        public const string PolygonPour = "PcbPolygonPour";

        /// <summary>
        /// Constant for Rectangle help topic.
        /// </summary>
        public const string Rectangle = "PcbRectangleTool";

        /// <summary>
        /// Constant for Text help topic.
        /// </summary>
        public const string Text = "PcbText";

        /// <summary>
        /// Constant for Fill keepout help topic.
        /// </summary>
        public const string FillKeepout = "PcbFillKeepout";

        /// <summary>
        /// Constant for Arc keepout help topic.
        /// </summary>
        public const string ArcKeepout = "PcbArcKeepout";

        /// <summary>
        /// Constant for Track keepout help topic.
        /// </summary>
        public const string TrackKeepout = "PcbTrackKeepout";

        /// <summary>
        /// Constant for Region keepout help topic.
        /// </summary>
        public const string PcbRegionKeepout = "PcbRegionKeepout";

        /// <summary>
        /// Constant for Room help topic.
        /// </summary>
        public const string Room = "PcbRoom";

        /// <summary>
        /// Constant for PcbDesignator help topic.
        /// </summary>
        public const string PcbDesignator = "PcbDesignator";

        /// <summary>
        /// Constant for PcbComment help topic.
        /// </summary>
        public const string PcbComment = "PcbComment";

        /// <summary>
        /// Constant for PcbAccordion help topic.
        /// </summary>
        public const string Accordion = "PcbAccordion";

        /// <summary>
        /// Constant for PcbComponent help topic.
        /// </summary>
        public const string Component = "PcbComponent";

        /// <summary>
        /// Constant for PcbNet help topic.
        /// </summary>
        public const string PcbNet = "PcbNet";

        /// <summary>
        /// Constant for Body3d help topic.
        /// </summary>
        public const string Body3d = "Pcb3DBody";

        /// <summary>
        /// Constant for Pcb reuse block help topic.
        /// </summary>
        public const string ReuseBlock = "PcbReuseBlock";

        /// <summary>
        /// Constant for Pcb board help topic.
        /// </summary>
        public const string Board = "PcbBoard";

        /// <summary>
        /// Constant for Pcb drill table help topic.
        /// </summary>
        public const string DrillTable = "PcbDrillTable";

        /// <summary>
        /// Constant for Pcb layer stack table help topic.
        /// </summary>
        public const string LayerStackTable = "PcbLayerStackTable";

        /// <summary>
        /// Constant for Pcb bend help topic.
        /// </summary>
        public const string Bend = "PcbBend";

        /// <summary>
        /// Constant for Pcb BaselineDimension help topic.
        /// </summary>
        public const string BaselineDimension = "PcbBaselineDimension";

        /// <summary>
        /// Constant for Pcb LinearDimension help topic.
        /// </summary>
        public const string LinearDimension = "PcbLinearDimension";

        /// <summary>
        /// Constant for Pcb LinearDiameterDimension help topic.
        /// </summary>
        public const string LinearDiameterDimension = "PcbLinearDiameterDimension";

        /// <summary>
        /// Constant for Pcb AngularDimension help topic.
        /// </summary>
        public const string AngularDimension = "PcbAngularDimension";

        /// <summary>
        /// Constant for Pcb CenterDimension help topic.
        /// </summary>
        public const string CenterDimension = "PcbCenterDimension";

        /// <summary>
        /// Constant for Pcb OrdinateDimension help topic.
        /// </summary>
        public const string OrdinateDimension = "PcbOrdinateDimension";

        /// <summary>
        /// Constant for Pcb OriginalDimension help topic.
        /// </summary>
        public const string OriginalDimension = "PcbOriginalDimension";

        /// <summary>
        /// Constant for Pcb RadialDimension help topic.
        /// </summary>
        public const string RadialDimension = "PcbRadialDimension";

        /// <summary>
        /// Constant for Pcb RadialDiameterDimension help topic.
        /// </summary>
        public const string RadialDiameterDimension = "PcbRadialDiameterDimension";

        /// <summary>
        /// Constant for Pcb BoardRegion help topic.
        /// </summary>
        public const string BoardRegion = "PcbBoardRegion";

        /// <summary>
        /// Constant for Pcb DesignView help topic.
        /// </summary>
        public const string DesignView = "PcbDesignView";

        /// <summary>
        /// Constant for Pcb EmbeddedBoardArray help topic.
        /// </summary>
        public const string EmbeddedBoardArray = "PcbEmbeddedBoardArray";

        /// <summary>
        /// Constant for Pcb Routing help topic.
        /// </summary>
        public const string Routing = "PcbRoutingInteractiveProcess";

        /// <summary>
        /// Constant for Pcb DiffPairRouting help topic.
        /// </summary>
        public const string DiffPairRouting = "PcbDiffPairRoutingInteractiveProcess";

        /// <summary>
        /// Constant for Pcb Board3d help topic.
        /// </summary>
        public const string Board3d = "PcbBoard3D";

        /// <summary>
        /// Constant for Pcb Embedded Object help topic.
        /// </summary>
        public const string OleObject = "PcbOleObject";

        /// <summary>
        /// Constant for Pcb ConnectionLine help topic.
        /// </summary>
        public const string ConnectionLine = "PcbConnectionLine";

        /// <summary>
        /// Constant for Pcb Library help topic.
        /// </summary>
        public const string Library = "PcbLibrary";

        /// <summary>
        /// Constant for PcbMultiRouting help topic.
        /// </summary>
        public const string MultiRouting = "PcbMultiRouteInteractiveProcessDataObject";

        /// <summary>
        /// Constant for InteractiveSliding help topic.
        /// </summary>
        public const string InteractiveSliding = "PcbSlidingInteractiveProcessDataObject";

        /// <summary>
        /// Constant for InteractiveViaDragging help topic.
        /// </summary>
        public const string InteractiveViaDragging = "PcbViaDraggingInteractiveProcessDataObject";
    }
}
