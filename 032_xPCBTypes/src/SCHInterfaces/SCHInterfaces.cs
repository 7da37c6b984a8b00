using System.Runtime.InteropServices;
using RT_ClientServerInterface;
using rt_basic;
using Rt_Schematic;

namespace SCHInterfaces
{
    /// <summary>
    /// Stored as a single byte; the core compares these raw values, so keep the numbering fixed.
    /// </summary>
    public enum TMessageKind : byte
    {
        mkInfo = 0,
        mkWarning = 1,
        mkError = 2,
    }

    /// <summary>
    /// Values 0 to 25 are passed as bytes, and inserting a member would shift every later value.
    /// </summary>
    public enum TGradientMode : byte
    {
        gmNone = 0,
        gmLinearVert = 1,
        gmLinearVertOpposite = 2,
        gmLinearHorz = 3,
        gmLinearHorzOpposite = 4,
        gmLinearVert50 = 5,
        gmLinearVert50Opposite = 6,
        gmLinearHorz50 = 7,
        gmLinearHorz50Opposite = 8,
        gmLinearVertWave = 9,
        gmLinearHorzWave = 10,
        gmDiagonalTopLeft = 11,
        gmDiagonalBottomLeft = 12,
        gmDiagonalTopRight = 13,
        gmDiagonalBottomRight = 14,
        gmRadialCenter = 15,
        gmRadialTopLeft = 16,
        gmRadialTopRight = 17,
        gmRadialBottomLeft = 18,
        gmRadialBottomRight = 19,
        gmRadialRectCenter = 20,
        gmRadialRectTopLeft = 21,
        gmRadialRectTopRight = 22,
        gmRadialRectBottomLeft = 23,
        gmRadialRectBottomRight = 24,
        gmDiamond = 25,
    }

    /// <summary>
    /// The eight members go clockwise around the rectangle starting at the top-left corner, so keep
    /// the order when adding handles.
    /// </summary>
    public enum TSizeChangeDirection : byte
    {
        cdLeftTop = 0,
        cdTop = 1,
        cdTopRight = 2,
        cdRight = 3,
        cdRightBottom = 4,
        cdBottom = 5,
        cdBottomLeft = 6,
        cdLeft = 7,
        eSizeIncreaseX = 8,
        eSizeDecreaseX = 9,
        eSizeIncreaseY = 10,
        eSizeDecreaseY = 11,
    }

    public enum TStyleOrientation : byte
    {
        soBottom = 0,
        soRight = 1,
        soTop = 2,
        soLeft = 3,
    }

    /// <summary>
    /// Specifies the main interactive events
    /// </summary>
    public enum TInteractiveEvent : byte
    {
        ieAllObjectsPlaced = 0,
        ieSingleObjectPlaced = 1,
        ieInteractiveProcessFinished = 2,
        ieInteractiveProcessFinishing = 3,
        eInteractive_Finish = ieInteractiveProcessFinished,
    }

    /// <summary>
    /// Specifies the type of calculation used for net topology
    /// </summary>
    public enum TNetTopology : byte
    {
        /// <summary>
        /// Default, connect nodes so they have the shortest wire and so they are X biased
        /// </summary>
        eNetTopologyXBias = 0,
        /// <summary>
        /// Connect nodes so they have the shortest wire and so they are Y biased
        /// </summary>
        eNetTopologyYBias = 1,
        /// <summary>
        /// Connects nodes so they have the shortest possible wire length
        /// </summary>
        eNetTopologyShortest = 2,
        /// <summary>
        /// Daisy Chain: connecting nodes linearly, each node connected to the closest node (closest in 2D space)
        /// </summary>
        eNetTopologyDaisyChain = 3,
        /// <summary>
        /// Minimum Daisy Chain: a particular form of daisy-chaining which attempts to optimize the shortest path between points
        /// </summary>
        eNetTopologyMinDaisyChain = 4,
        /// <summary>
        /// StartEnd Daisy: connecting nodes linearly, directionally from source to sink
        /// </summary>
        eNetTopologyStartEndDaisy = 5,
        /// <summary>
        /// StartStar Burst: connecting nodes from the source to all the other nodes
        /// </summary>
        eNetTopologyStartStarPoint = 6,
    }

    /// <summary>
    /// Determines the layout of the comment in the sheet.
    /// </summary>
    public enum TCommentThreadDisplayMode : byte
    {
        /// <summary>
        /// Show the bounds, modification/filter display, and comments
        /// </summary>
        ctdmNormal = 0,

        /// <summary>
        /// Show the bounds and the modification/filter
        /// </summary>
        ctdmBoundsOnly = 1,

        /// <summary>
        /// Show the bounds, modification/filter display, and comments, with connector lines
        /// </summary>
        ctdmAll = 2,
    }

    /// <summary>
    /// Hex values run without gaps from 0x0 to 0xd; each one selects which children count toward
    /// the computed bounds.
    /// </summary>
    public enum TBoundingRectangleType : byte
    {
        brAllEnabledChildren = 0x0,
        brAllSelectedChildren = 0x1,
        brAllSelectedObjectsAndTheirChildrenForPainting = 0x2,
        brAllVisibleChildren = 0x3,
        brExcludeObjectSet = 0x4,
        brExcludeObjectSetAndHiddenObjects = 0x5,
        brNonAccessibleChildren = 0x6,
        brNoParameter = 0x7,
        brNoParameterNoHiddenObject = 0x8,
        brNoPinNoParameter = 0x9,
        brNoTemplateNoHiddenParameter = 0xa,
        brPainting = 0xb,
        brVisibleChildrenNoParameter = 0xc,
        brVisibleChildrenNoPinNoParameter = 0xd,
    }

    /// <summary>
    /// Specifies the priority in which wires should be created
    /// </summary>
    public enum TRoutePriority : byte
    {
        /// <summary>
        /// Routed first
        /// </summary>
        eRoutePriorityHighest = 0,

        /// <summary>
        /// Routed after highest
        /// </summary>
        eRoutePriorityHigh = 1,

        /// <summary>
        /// Routed after high
        /// </summary>
        eRoutePriorityMedium = 2,

        /// <summary>
        /// Routed after medium
        /// </summary>
        eRoutePriorityLow = 3,

        /// <summary>
        /// Routed last
        /// </summary>
        eRoutePriorityLowest = 4,
    }

    /// <summary>
    /// Sequential layout with Pack = 8 must match the native record, so field order and types
    /// cannot change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct THotSpotLine
    {
        /// <summary>
        /// One point of the hotspot
        /// </summary>
        public TLocation Location1;

        /// <summary>
        /// Another point of the hotspot
        /// </summary>
        public TLocation Location2;
    }

    /// <summary>
    /// IUnknown-based interface; vtable order follows declaration order, so methods may only be
    /// appended.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("8e058582-0610-4da8-a124-f2e9228644ad")]
    public interface IWireCreatorLogger
    {
        void BeginLog();

        void EndLog();

        void Reset();
    }

    /// <summary>
    /// Methods map to vtable slots by position, so reordering or inserting any of them breaks
    /// existing add-ins.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("2B819C14-9E2F-4BF7-8B40-1A13F596E074")]
    public interface IWirerManager
    {
        TLinePlaceMode GetState_PlacementMode();

        /// <summary>
        /// Marshalled as a one-byte boolean to match the native side, not the four-byte default.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetState_AutowirerCreated();

        void SetState_PlacementMode(TLinePlaceMode argPlacementMode);

        /// <summary>
        /// The one-byte boolean marshalling must mirror the getter so that both sides agree on
        /// size.
        /// </summary>
        void SetState_AutowirerCreated([MarshalAs(UnmanagedType.I1)] bool argB);

        /// <summary>
        /// Coordinates are integer sheet units; the one-byte result tells whether a wire was
        /// produced.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool AutoWirerExecute([MarshalAs(UnmanagedType.Interface)] ISch_Wire argWire, int argX1, int argY1, int argX2, int argY2);

        void AutoWirerOptions();

        void AutoWirerFinish();

        void AutoToggleToNextMode();

        void ToggleToNextMode();

        void ToggleToNextModeGroup();

        /// <summary>
        /// The input polyline is passed in only, and the mode is chosen from the primitives next to
        /// the location.
        /// </summary>
        void SetModeFromAdjacentPrimitives([In, MarshalAs(UnmanagedType.Interface)] IBasicPolyline argPolyline, TLocation argLocation);

        /// <summary>
        /// argPointIndex selects a vertex of the given polyline being edited.
        /// </summary>
        void SetModeFromEditedPolylineVertex([In, MarshalAs(UnmanagedType.Interface)] IBasicPolyline argPolyline, int argPointIndex);

        /// <summary>
        /// Saves the placement settings through the writer, paired with Import_FromIniFile below.
        /// </summary>
        void Export_ToIniFile([In, MarshalAs(UnmanagedType.Interface)] IOptionsWriter argOptionsWriter);

        /// <summary>
        /// Reads back the settings saved by Export_ToIniFile.
        /// </summary>
        void Import_FromIniFile([In, MarshalAs(UnmanagedType.Interface)] IOptionsReader argOptionsReader);
    }
}
