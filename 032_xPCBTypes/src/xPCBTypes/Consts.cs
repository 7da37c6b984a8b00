/*
 * Gathers the PCB program's fixed values in one place. Numeric limits and modes are compile-time
 * constants, and names of views and settings are strings. Arrays group object and rule kinds into
 * sets, and read-only maps turn RT_PCB enum values into display or query text. The only logic is
 * the private helper at the end, which builds maps whose keys come from each string's position in
 * a list. The static readonly fields are filled once, in the order they are written, when the type
 * first initializes. Code elsewhere only reads them, either by membership tests on the arrays or
 * by key lookups on the maps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RT_PCB;

namespace xPCBTypes
{
    /// <summary>
    /// Every member is const or static, so callers reach them through the type name. A const value
    /// is copied into each calling assembly at compile time, so changing one here takes effect only
    /// after those callers are rebuilt. Reading a const never runs the type initializer. The static
    /// readonly arrays and maps are built by that initializer on first use. If any one of them
    /// throws while being built, for instance on a repeated dictionary key, every later access to
    /// the static fields of Consts throws TypeInitializationException.
    /// </summary>
    public class Consts
    {
        //************************************************************************
        //****************** CONSTANT A **********************
        //************************************************************************

        public const int cUnusedPadsOptionsMode_RemoveUnusedPads = 0;
        /// <summary>
        /// The unused-pads modes are plain ints 0, 1 and 2 rather than enum members. A switch over
        /// them gets no compiler help for a missing case or an out-of-range value such as 3, so
        /// each caller chooses its own fallback. An int field that was never assigned reads 0,
        /// which is the remove mode.
        /// </summary>
        public const int cUnusedPadsOptionsMode_RestoreUnusedPads = 1;
        public const int cUnusedPadsOptionsMode_UpdateUnusedPads = 2;

        /// <summary>
        /// Together with cLastPersistentGlobalObjID, this bounds a span of TGlobalObjId values. A
        /// test such as id &gt;= first &amp;&amp; id &lt;= last compares the enum's underlying
        /// numbers. So the span follows the declaration order of TGlobalObjId, and it changes
        /// meaning if members there are inserted or reordered.
        /// </summary>
        public const TGlobalObjId cFirstPersistentGlobalObjID = TGlobalObjId.eGlobalPad;

        /// <summary>
        /// A const of enum type is stored in callers as its underlying number. If TGlobalObjId is
        /// renumbered, callers that were not recompiled keep comparing against the old number.
        /// </summary>
        public const TGlobalObjId cLastPersistentGlobalObjID = TGlobalObjId.eGlobalExcellObject;

        // PCB document strings
        public const string kCurrentPCBFormat_AD = "PCB 6.0 Binary File";
        /// <summary>
        /// Each product-specific header ends with exactly the text of kCurrentPCBFormat_AD. For
        /// example, "CircuitStudio PCB 6.0 Binary File".EndsWith(kCurrentPCBFormat_AD) is true. To
        /// tell the four binary headers apart, use exact equality, or test the longer strings
        /// before the plain one when using suffix or containment tests.
        /// </summary>
        public const string kCurrentPCBFormat_PCBWorks = "PCBWorks PCB 6.0 Binary File";
        public const string kCurrentPCBFormat_CS = "CircuitStudio PCB 6.0 Binary File";
        public const string kCurrentPCBFormat_CM = "CircuitMaker PCB 6.0 Binary File";
        /// <summary>
        /// The library header shares the "PCB 6.0" prefix but ends in "Library File". It therefore
        /// equals none of the four binary headers and is not a suffix of any of them.
        /// </summary>
        public const string kCurrentPCBLibFormat = "PCB 6.0 Library File";

        /// <summary>
        /// V3, V4 and V5 each hold three entries in the same order: binary, library, ASCII. Code
        /// that indexes them by position gets the same kind of entry from each. These arrays are
        /// shared single instances, and readonly fixes only the field reference. Writing into an
        /// element would change it for every reader, so code should only read or search them.
        /// </summary>
        public static readonly TAdvPCBFileFormatVersion[] cAdvPCBFormats_Version3 =
        {
            TAdvPCBFileFormatVersion.eAdvPCBFormat_Binary_V3, TAdvPCBFileFormatVersion.eAdvPCBFormat_Library_V3,
            TAdvPCBFileFormatVersion.eAdvPCBFormat_ASCII_V3
        };

        public static readonly TAdvPCBFileFormatVersion[] cAdvPCBFormats_Version4 =
        {
            TAdvPCBFileFormatVersion.eAdvPCBFormat_Binary_V4, TAdvPCBFileFormatVersion.eAdvPCBFormat_Library_V4,
            TAdvPCBFileFormatVersion.eAdvPCBFormat_ASCII_V4
        };

        public static readonly TAdvPCBFileFormatVersion[] cAdvPCBFormats_Version5 =
        {
            TAdvPCBFileFormatVersion.eAdvPCBFormat_Binary_V5, TAdvPCBFileFormatVersion.eAdvPCBFormat_Library_V5,
            TAdvPCBFileFormatVersion.eAdvPCBFormat_ASCII_V5
        };

        /// <summary>
        /// V6 keeps the binary, library, ASCII pattern at indexes 0 to 2 and adds three more binary
        /// entries, six in all. A loop written for the three-entry arrays that stops at index 2
        /// would skip the CS, CM and PCBWorks entries.
        /// </summary>
        public static readonly TAdvPCBFileFormatVersion[] cAdvPCBFormats_Version6 =
        {
            TAdvPCBFileFormatVersion.eAdvPCBFormat_Binary_V6, TAdvPCBFileFormatVersion.eAdvPCBFormat_Library_V6,
            TAdvPCBFileFormatVersion.eAdvPCBFormat_ASCII_V6,
            TAdvPCBFileFormatVersion.eAdvPCBFormat_Binary_V6_CS, TAdvPCBFileFormatVersion.eAdvPCBFormat_Binary_V6_CM,
            TAdvPCBFileFormatVersion.eAdvPCBFormat_Binary_V6_PCBWorks
        };

        /// <summary>
        /// The wrapper exposes no Add or Remove, and no other reference to the inner Dictionary is
        /// kept, so the table cannot change after initialization. Looking up a value that has no
        /// entry through the indexer throws KeyNotFoundException, while TryGetValue returns false.
        /// The texts "90-Degree", "45-Degree" and "Round" also appear in cCornerStyleStrings. Equal
        /// text therefore says nothing about equal enum values, and reverse lookups must search the
        /// map of the right enum type.
        /// </summary>
        public static readonly IReadOnlyDictionary<TLengthenerStyle, string> cLengthenerStyleStrings = new ReadOnlyDictionary<TLengthenerStyle, string>(
            new Dictionary<TLengthenerStyle, string>
            {
                {TLengthenerStyle.e90Degree, "90-Degree"},
                {TLengthenerStyle.e45Degree, "45-Degree" },
                {TLengthenerStyle.eRound, "Round" },
                {TLengthenerStyle.eMiter, "Mitered" },
            });

        /// <summary>
        /// A bare file name with no directory part, so the code that opens it decides the folder.
        /// Note that the name contains spaces.
        /// </summary>
        public const string c3DViewConfigFile = "Melnotro 3D views.ini";
        /// <summary>
        /// The custom and merge view names are exact strings. Comparing them with == is ordinal and
        /// case-sensitive, so "custom" would not match cCustom3DViewName.
        /// </summary>
        public const string cCustom3DViewName = "Custom";
        public const string cMergeViewName = "PCBMerge";

        /// <summary>
        /// Only eAllowSide_Top and eAllowSide_Bottom have text. Looking up any other value of
        /// TTestpointAllowedSide through the indexer throws.
        /// </summary>
        public static readonly IReadOnlyDictionary<TTestpointAllowedSide, string> cTestPointSideString = new ReadOnlyDictionary<TTestpointAllowedSide, string>(
            new Dictionary<TTestpointAllowedSide, string>
            {
                { TTestpointAllowedSide.eAllowSide_Top, "Allow Top" },
                { TTestpointAllowedSide.eAllowSide_Bottom, "Allow Bottom" } ,
            });
        // not selected primitives plane pull back delta
        public const int cPlanePullBackPrimitive = -2;
        /// <summary>
        /// kNumSetbacks is a positive count of 4, while cPlanePullBackPrimitive just above is
        /// negative (-2). The sign of the pull-back is part of its value and is lost if it is cast
        /// to an unsigned type.
        /// </summary>
        public const int kNumSetbacks = 4;

        // Min and Max Zoom Scales
        public const double kMinZoom = 0.0000013;
        /// <summary>
        /// The zoom bounds span a factor of about 78,769 (0.1024 / 0.0000013). A scale s is within
        /// them when kMinZoom &lt;= s &lt;= kMaxZoom. Both are doubles, so a scale reached by
        /// repeated multiplication can land just past a bound. Clamping to the bound is more
        /// reliable there than testing for exact equality.
        /// </summary>
        public const double kMaxZoom = 0.1024;

        //scroll bar constants
        public const int cMaxScrollBarRange = 32000;

        // the number of pixels of an Arc drawn before it is drawn without non-selection handles
        public const int cArcTrackFullSelectionDrawThreshold = 10;

        // the number of pixels of an object drawn before it is drawn without non-selection handles
        public const int cPrimitiveFullSelectionDrawThreshold = 20;

        // the size of the square handle in pixels
        public const int cSquareHandlePixelSize = 8;

        /// <summary>
        /// The PCB and library window kinds are the ints 0 and 1. An int field that was never set
        /// therefore reads as cWindowKindPCB.
        /// </summary>
        public const int cWindowKindPCB = 0;
        public const int cWindowKindPCBLibrary = 1;

        /// <summary>
        /// k10Mils is exactly twice k5Mils (100000 = 2 × 50000). Both fit in an int with wide
        /// margin, so adding either to a coordinate of similar size stays in range.
        /// </summary>
        public const int k5Mils = 50000;
        public const int k10Mils = 100000;

        /// <summary>
        /// kMinValid, MinTrackSize and MinViaSize all equal 10, yet each is its own constant.
        /// Changing one leaves the other two as they are, and each caller keeps whichever name it
        /// compiled against.
        /// </summary>
        public const int kMinValid = 10;

        public const int MinTrackSize = 10;
        /// <summary>
        /// The track upper bound of 10000000 is one fifth of MaxViaSize and one tenth of
        /// MaxTextHeight. Any one of these values fits in an int (int.MaxValue is 2147483647). Sums
        /// do not always fit: 21 maximum text heights total 2100000000, but 22 total 2200000000,
        /// which overflows int.
        /// </summary>
        public const int MaxTrackSize = 10000000;
        public const int MinViaSize = 10;
        public const int MaxViaSize = 50000000;

        /// <summary>
        /// Read as lower and upper bounds, the text height range is 120 to 100000000. A height of
        /// 119 falls below it, and 120 is the smallest value inside it.
        /// </summary>
        public const int MinTextHeight = 120;
        public const int MaxTextHeight = 100000000;
        /// <summary>
        /// MaxSmallInt equals short.MaxValue, 32767, the largest signed 16-bit integer.
        /// cMaxScrollBarRange, 32000, lies 767 below it, so a scroll range converted to short
        /// cannot overflow.
        /// </summary>
        public const int MaxSmallInt = 32767;
        public const double MaxReal = 1.7E38;
        /// <summary>
        /// The two direction values are +1 and -1. Multiplying a signed step or angle by either one
        /// keeps or reverses its sense, and -CCW_Direction equals CW_Direction.
        /// </summary>
        public const int CCW_Direction = 1;
        public const int CW_Direction = -1;
        /// <summary>
        /// MaxCompDesigLength (8) is twice MaxPadDesigLength (4). Neither limit is derived from the
        /// other, so each must be changed separately.
        /// </summary>
        public const int MaxCompDesigLength = 8;
        public const int kMaxDirMask = 100;
        public const int kSplitPlaneTrackSize = 100;
        public const int kDefaultTax = 1;
        /// <summary>
        /// CompsInPCBLib (2000) is four times CompsInSmallPCBLib (500). As plain constants,
        /// changing one does not adjust the other.
        /// </summary>
        public const int CompsInPCBLib = 2000; // in PCBLib
        public const int CompsInSmallPCBLib = 500;
        public const int MaxPadDesigLength = 4;
        /// <summary>
        /// kMaxNetName (250) and kMaxDesignatorCommentLength (255) are separate length limits that
        /// differ by 5. A string of 252 characters exceeds the first but not the second.
        /// </summary>
        public const int kMaxNetName = 250;
        public const int kMaxDesignatorCommentLength = 255;
        /// <summary>
        /// GroupObjects has six kinds. SpatialGroupObjects below holds the same kinds except
        /// eNetObject, so a net passes a membership test against GroupObjects but fails one against
        /// SpatialGroupObjects. These are plain arrays, so membership needs a linear search such as
        /// Array.IndexOf(GroupObjects, id) &gt;= 0.
        /// </summary>
        public static readonly TObjectId[] GroupObjects =
        {
            TObjectId.eComponentObject, TObjectId.ePolyObject, TObjectId.eSplitPlaneObject, TObjectId.eNetObject,
            TObjectId.eDimensionObject, TObjectId.eCoordinateObject
        };
        /// <summary>
        /// The order differs from GroupObjects: eComponentObject and ePolyObject swap places. This
        /// matters only to code that walks the array in order, not to membership tests.
        /// </summary>
        public static readonly TObjectId[] SpatialGroupObjects =
        {
            TObjectId.ePolyObject, TObjectId.eComponentObject, TObjectId.eSplitPlaneObject
            , TObjectId.eDimensionObject, TObjectId.eCoordinateObject
        };
        /// <summary>
        /// The ten layer-independent kinds overlap PrimitiveObjects on eViaObject,
        /// eConnectionObject and eRuleObject. A kind can therefore be in both sets, and code must
        /// not treat the two arrays as a partition of TObjectId.
        /// </summary>
        public static readonly TObjectId[] LayerIndependantObjects =
        {
            TObjectId.eViaObject, TObjectId.eConnectionObject, TObjectId.eNetObject
            , TObjectId.eDifferentialPairObject, TObjectId.eClassObject
            , TObjectId.eViolationObject, TObjectId.eRuleObject, TObjectId.eEmbeddedObject
            , TObjectId.eFromToObject, TObjectId.eBoardObject
        };

        /// <summary>
        /// PrimitiveObjects lists eleven kinds, including eRegionObject, which has no key in
        /// cObjectIdStrings below. Looking up a region's name through that map's indexer throws.
        /// </summary>
        public static readonly TObjectId[] PrimitiveObjects = { TObjectId.eArcObject, TObjectId.ePadObject, TObjectId.eViaObject, TObjectId.eTrackObject, TObjectId.eConnectionObject, TObjectId.eTextObject
            , TObjectId.eFillObject, TObjectId.eRuleObject, TObjectId.eEmbeddedBoardObject, TObjectId.eRegionObject, TObjectId.eComponentBodyObject };

        /// <summary>
        /// Gives text for 27 TObjectId values. ePolyRegionObject is keyed, but eRegionObject is
        /// not. These texts are short tags keyed by TObjectId. The display names in
        /// cViewableObjectIDStrings are keyed by another enum by position, so an id from one cannot
        /// be used as a key in the other.
        /// </summary>
        public static readonly IReadOnlyDictionary<TObjectId, string> cObjectIdStrings = new ReadOnlyDictionary<TObjectId, string>(
         new Dictionary<TObjectId, string>
         {
                { TObjectId.eNoObject, "NoObject" },
                { TObjectId.eArcObject, "Arc" },
                { TObjectId.ePadObject, "Pad" },
                { TObjectId.eViaObject, "Via" },
                { TObjectId.eTrackObject, "Track" },
                { TObjectId.eTextObject, "Text" },
                { TObjectId.eFillObject, "Fill" },
                { TObjectId.eConnectionObject, "Connection" },
                { TObjectId.eNetObject, "Net" },
                { TObjectId.eComponentObject, "Component" },
                { TObjectId.ePolyObject, "Poly" },
                { TObjectId.ePolyRegionObject, "PolyRegion" },
                { TObjectId.eComponentBodyObject, "ComponentBody" },
                { TObjectId.eDimensionObject, "Dimension" },
                { TObjectId.eCoordinateObject, "Coordinate" },
                { TObjectId.eClassObject, "Class" },
                { TObjectId.eRuleObject, "Rule" },
                { TObjectId.eFromToObject, "FromTo" },
                { TObjectId.eDifferentialPairObject, "DifferentialPair" },
                { TObjectId.eViolationObject, "Violation" },
                { TObjectId.eEmbeddedObject, "Embedded" },
                { TObjectId.eEmbeddedBoardObject, "EmbeddedBoard" },
                { TObjectId.eSplitPlaneObject, "SplitPlane" },
                { TObjectId.eTraceObject, "Trace" },
                { TObjectId.eSpareViaObject, "SpareVia" },
                { TObjectId.eBoardObject, "Board" },
                { TObjectId.eBoardOutlineObject, "BoardOutline" },
         });

        /// <summary>
        /// Names 41 scope kinds. The text does not always follow the member name:
        /// eScopeKindSignalClass shows "xSignal", and eScopeKindNetAndFootPrint shows
        /// "NetAndFootprint" with a lower-case p. Enum.ToString() therefore cannot stand in for
        /// this map, and turning text back into a kind needs a search over its entries.
        /// </summary>
        public static readonly IReadOnlyDictionary<TScopeKind, string> cRuleScopeStrings = new ReadOnlyDictionary<TScopeKind, string>(
        new Dictionary<TScopeKind, string>
        {
                { TScopeKind.eScopeKindBoard, "Board" },
                { TScopeKind.eScopeKindLayerClass, "LayerClass" },
                { TScopeKind.eScopeKindLayer, "Layer" },
                { TScopeKind.eScopeKindObjectKind, "ObjectKind" },
                { TScopeKind.eScopeKindFootprint, "Footprint" },
                { TScopeKind.eScopeKindComponentClass, "ComponentClass" },
                { TScopeKind.eScopeKindComponent, "Component" },
                { TScopeKind.eScopeKindNetClass, "NetClass" },
                { TScopeKind.eScopeKindNet, "Net" },
                { TScopeKind.eScopeKindFromToClass, "FromToClass" },
                { TScopeKind.eScopeKindFromTo, "FromTo" },
                { TScopeKind.eScopeKindPadClass, "PadClass" },
                { TScopeKind.eScopeKindPadSpec, "PadSpec" },
                { TScopeKind.eScopeKindViaSpec, "ViaSpec" },
                { TScopeKind.eScopeKindFootprintPad, "FootprintPad" },
                { TScopeKind.eScopeKindPad, "Pad" },
                { TScopeKind.eScopeKindRegion, "Region" },
                { TScopeKind.eScopeKindSignalClass, "xSignal" },
                { TScopeKind.eScopeKindLayerStackRegion, "LayerStackRegion" },
                { TScopeKind.eScopeKindDiffPair, "DiffPair" },
                { TScopeKind.eScopeKindDiffPairClass, "DiffPairClass" },
                {TScopeKind.eScopeKindPackage, "Package" },
                {TScopeKind.eScopeKindDrillPair, "DrillPair" },
                {TScopeKind.eScopeKindInPolygon, "InPolygon" },
                {TScopeKind.eScopeKindPadType, "PadType" },
                {TScopeKind.eScopeKindWithinRoom, "WithinRoom" },
                {TScopeKind.eScopeKindNetAndLayer, "NetAndLayer" },
                {TScopeKind.eScopeKindNetAndFootPrint, "NetAndFootprint" },
                {TScopeKind.eScopeKindLayerAndDiffPairClass, "LayerAndDiffPairClass" },
                {TScopeKind.eScopeKindPackageAndComponentClass, "PackageAndComponentClass" },
                {TScopeKind.eScopeKindFootPrintAndLayer, "FootPrintAndLayer" },
                {TScopeKind.eScopeKindNetAndPadType, "NetAndPadType" },
                {TScopeKind.eScopeKindPolygonAndLayer, "PolygonAndLayer" },
                {TScopeKind.eScopeKindPadClassAndLayer, "PadClassAndLayer" },
                {TScopeKind.eScopeKindObjectKindAndLayer, "ObjectKindAndLayer" },
                {TScopeKind.eScopeKindNetAndDrillPair, "NetAndDrillPair" },
                {TScopeKind.eScopeKindNetClassAndDrillPair, "NetClassAndDrillPair" },
                {TScopeKind.eScopeKindSignalClassAndLayer, "xSignalClassAndLayer" },
                {TScopeKind.eScopeKindComponentAndLayer, "ComponentAndLayer" },
                {TScopeKind.eScopeKindPackageAndLayer, "PackageAndLayer" },
                {TScopeKind.eScopeKindAdvanced, "Advanced" },
        });

        /// <summary>
        /// The default scope list mixes eScopeKindBoard, three single kinds (Net, NetClass, Layer),
        /// one dual kind (NetAndLayer) and eScopeKindAdvanced, which no other scope array contains.
        /// LayerClass, FromToClass, FromTo, FootprintPad, Pad and Region have text in
        /// cRuleScopeStrings but appear in none of the four scope arrays.
        /// </summary>
        public static readonly TScopeKind[] cRuleScopeKind_Default = new TScopeKind[]{
            TScopeKind.eScopeKindBoard,
            TScopeKind.eScopeKindNet,
            TScopeKind.eScopeKindNetClass,
            TScopeKind.eScopeKindLayer,
            TScopeKind.eScopeKindNetAndLayer,
            TScopeKind.eScopeKindAdvanced
        };


        /// <summary>
        /// Of these four kinds, only eScopeKindBoard also appears in the default list. ViaSpec,
        /// PadSpec and InPolygon appear in no other scope array.
        /// </summary>
        public static readonly TScopeKind[] cRuleScopeKind_Simple = new TScopeKind[]{
            TScopeKind.eScopeKindBoard,
            TScopeKind.eScopeKindViaSpec,
            TScopeKind.eScopeKindPadSpec,
            TScopeKind.eScopeKindInPolygon
        };

        /// <summary>
        /// Sixteen kinds, none of whose names contain "And". Three of them, Net, Layer and
        /// NetClass, are also in the default list, so a kind can sit in more than one scope array.
        /// </summary>
        public static readonly TScopeKind[] cRuleScopeKind_Single = new TScopeKind[]{
            TScopeKind.eScopeKindNet,
            TScopeKind.eScopeKindLayer,
            TScopeKind.eScopeKindObjectKind,
            TScopeKind.eScopeKindFootprint,
            TScopeKind.eScopeKindDiffPair,
            TScopeKind.eScopeKindPackage,
            TScopeKind.eScopeKindComponent,
            TScopeKind.eScopeKindLayerStackRegion,
            TScopeKind.eScopeKindDrillPair,
            TScopeKind.eScopeKindPadType,
            TScopeKind.eScopeKindWithinRoom,
            TScopeKind.eScopeKindNetClass,
            TScopeKind.eScopeKindPadClass,
            TScopeKind.eScopeKindDiffPairClass,
            TScopeKind.eScopeKindComponentClass,
            TScopeKind.eScopeKindSignalClass
        };

        /// <summary>
        /// The fourteen dual kinds are exactly the fourteen "And" keys of cRuleScopeStrings, listed
        /// in the same order. Keeping the two in step takes an edit to each. Only
        /// eScopeKindNetAndLayer also appears in the default list.
        /// </summary>
        public static readonly TScopeKind[] cRuleScopeKind_Dual = new TScopeKind[]{
            TScopeKind.eScopeKindNetAndLayer,
            TScopeKind.eScopeKindNetAndFootPrint,
            TScopeKind.eScopeKindLayerAndDiffPairClass,
            TScopeKind.eScopeKindPackageAndComponentClass,
            TScopeKind.eScopeKindFootPrintAndLayer,
            TScopeKind.eScopeKindNetAndPadType,
            TScopeKind.eScopeKindPolygonAndLayer,
            TScopeKind.eScopeKindPadClassAndLayer,
            TScopeKind.eScopeKindObjectKindAndLayer,
            TScopeKind.eScopeKindNetAndDrillPair,
            TScopeKind.eScopeKindNetClassAndDrillPair,
            TScopeKind.eScopeKindSignalClassAndLayer,
            TScopeKind.eScopeKindComponentAndLayer,
            TScopeKind.eScopeKindPackageAndLayer
        };

        /// <summary>
        /// Only the same-layer and adjacent-layers kinds have text. Any other TRuleLayerKind value
        /// makes the indexer throw.
        /// </summary>
        public static readonly IReadOnlyDictionary<TRuleLayerKind, string> cRuleLayerKindStrings = new ReadOnlyDictionary<TRuleLayerKind, string>(
        new Dictionary<TRuleLayerKind, string>
        {
                { TRuleLayerKind.eRuleLayer_SameLayer, "SameLayer" },
                { TRuleLayerKind.eRuleLayer_AdjacentLayers, "AdjacentLayers" },
        });

        /// <summary>
        /// All three corner-style texts also occur among the four lengthener labels above, but the
        /// keys belong to a different enum. eCornerStyleRounded shows "Round", not "Rounded".
        /// </summary>
        public static readonly IReadOnlyDictionary<TCornerStyle, string> cCornerStyleStrings = new ReadOnlyDictionary<TCornerStyle, string>(
        new Dictionary<TCornerStyle, string>
        {
                { TCornerStyle.eCornerStyle90Degree, "90-Degree" },
                { TCornerStyle.eCornerStyle45Degree, "45-Degree" },
                { TCornerStyle.eCornerStyleRounded, "Round" },
        });

        /// <summary>
        /// For all five entries, the text is the member name with the "eNetScope_" prefix removed.
        /// For example, eNetScope_SameDiffPairs shows "SameDiffPairs".
        /// </summary>
        public static readonly IReadOnlyDictionary<TNetScope, string> cNetScopeStrings = new ReadOnlyDictionary<TNetScope, string>(
        new Dictionary<TNetScope, string>
        {
                { TNetScope.eNetScope_DifferentNets, "DifferentNets" },
                { TNetScope.eNetScope_SameNetOnly, "SameNetOnly" },
                { TNetScope.eNetScope_AnyNet, "AnyNet" },
                { TNetScope.eNetScope_DifferentPairs, "DifferentPairs" },
                { TNetScope.eNetScope_SameDiffPairs, "SameDiffPairs" },
        });

        /// <summary>
        /// Each of the seven texts is the member name after "eTopology_", underscores kept, so
        /// eTopology_Daisy_MidDriven shows "Daisy_MidDriven".
        /// </summary>
        public static readonly IReadOnlyDictionary<TNetTopology, string> cNetTopologyStrings = new ReadOnlyDictionary<TNetTopology, string>(
            new Dictionary<TNetTopology, string>
            {
                { TNetTopology.eTopology_Shortest, "Shortest" },
                { TNetTopology.eTopology_Horizontal, "Horizontal" },
                { TNetTopology.eTopology_Vertical, "Vertical" },
                { TNetTopology.eTopology_Daisy_Simple, "Daisy_Simple" },
                { TNetTopology.eTopology_Daisy_MidDriven, "Daisy_MidDriven" },
                { TNetTopology.eTopology_Daisy_Balanced, "Daisy_Balanced" },
                { TNetTopology.eTopology_Starburst, "Starburst" },
            });

        /// <summary>
        /// TPlaneConnectStyle here and TPlaneConnectionStyle in the next map are separate enums
        /// with the same three texts, listed in different orders. A value of one enum cannot be
        /// used as a key in the other's map. A Dictionary does not promise to enumerate its entries
        /// in initializer order, so neither listing order should be relied on.
        /// </summary>
        public static readonly IReadOnlyDictionary<TPlaneConnectStyle, string> cPlaneConnectStyleStrings = new ReadOnlyDictionary<TPlaneConnectStyle, string>(
        new Dictionary<TPlaneConnectStyle, string>
        {
                { TPlaneConnectStyle.ePlaneRelief, "Relief" },
                { TPlaneConnectStyle.ePlaneDirect, "Direct" },
                { TPlaneConnectStyle.ePlaneNoConnect, "NoConnect" },
        });

        public static readonly IReadOnlyDictionary<TPlaneConnectionStyle, string> cPlaneConnectionStyleStrings = new ReadOnlyDictionary<TPlaneConnectionStyle, string>(
        new Dictionary<TPlaneConnectionStyle, string>
        {
                { TPlaneConnectionStyle.ePlaneConnect_NoConnect, "NoConnect" },
                { TPlaneConnectionStyle.ePlaneConnect_Relief, "Relief" },
                { TPlaneConnectionStyle.ePlaneConnect_Direct, "Direct" },
        });

        /// <summary>
        /// The seven unit texts are capitalized plural words ("Mils", "Inches"). cUnitStrings below
        /// uses lower-case abbreviations ("mil", "mm"), so text produced by one map will not match
        /// entries of the other.
        /// </summary>
        public static readonly IReadOnlyDictionary<TDimensionUnit, string> cDimensionUnitStrings = new ReadOnlyDictionary<TDimensionUnit, string>(
        new Dictionary<TDimensionUnit, string>
        {
                { TDimensionUnit.eDimensionUnitMil, "Mils" },
                { TDimensionUnit.eDimensionUnitInch, "Inches" },
                { TDimensionUnit.eDimensionUnitMillimeter, "Millimeters" },
                { TDimensionUnit.eDimensionUnitCenimeter, "Centimeters" },
                { TDimensionUnit.eDimensionUnitDegree, "Degrees" },
                { TDimensionUnit.eDimensionUnitRadian, "Radians" },
                { TDimensionUnit.eDimensionUnitAutomatic, "Automatic" },
        });

        /// <summary>
        /// Ten positions. The seven Aligned members all read "Aligned - " followed by a side, such
        /// as "Aligned - Inside Left". Splitting the text on " - " separates the word Aligned from
        /// the side. Automatic, Unidirectional and Manual contain no separator.
        /// </summary>
        public static readonly IReadOnlyDictionary<TDimensionTextPosition, string> cDimensionTextPositionStrings = new ReadOnlyDictionary<TDimensionTextPosition, string>(
        new Dictionary<TDimensionTextPosition, string>
        {
                { TDimensionTextPosition.eDimensionTextPosition_Automatic, "Automatic" },
                { TDimensionTextPosition.eDimensionTextPosition_AlignedCenter, "Aligned - Center" },
                { TDimensionTextPosition.eDimensionTextPosition_AlignedTop, "Aligned - Top" },
                { TDimensionTextPosition.eDimensionTextPosition_AlignedBottom, "Aligned - Bottom" },
                { TDimensionTextPosition.eDimensionTextPosition_AlignedRight, "Aligned - Right" },
                { TDimensionTextPosition.eDimensionTextPosition_AlignedLeft, "Aligned - Left" },
                { TDimensionTextPosition.eDimensionTextPosition_AlignedInsideRight, "Aligned - Inside Right" },
                { TDimensionTextPosition.eDimensionTextPosition_AlignedInsideLeft, "Aligned - Inside Left" },
                { TDimensionTextPosition.eDimensionTextPosition_Unidirectional, "Unidirectional" },
                { TDimensionTextPosition.eDimensionTextPosition_Manual, "Manual" },
        });

        public static readonly IReadOnlyDictionary<TDimensionArrowPosition, string> cDimensionArrowPositionStrings = new ReadOnlyDictionary<TDimensionArrowPosition, string>(
        new Dictionary<TDimensionArrowPosition, string>
        {
                { TDimensionArrowPosition.eDimensionArrowPosition_Inside, "Inside" },
                { TDimensionArrowPosition.eDimensionArrowPosition_Outside, "Outside" },
        });

        /// <summary>
        /// Eleven styles. cExpression_ComponentStyle further down uses exactly the same eleven
        /// keys, so any style that has text here also has a query string there. For that to keep
        /// holding, a new TComponentStyle member needs an entry in both maps.
        /// </summary>
        public static readonly IReadOnlyDictionary<TComponentStyle, string> cComponentStyleStrings = new ReadOnlyDictionary<TComponentStyle, string>(
                new Dictionary<TComponentStyle, string>
                {
                    { TComponentStyle.eComponentStyleUnknown,  "Unknown" },
                    { TComponentStyle.eComponentStyleSmall,    "Small" },
                    { TComponentStyle.eComponentStyleSmallSMD, "SMT Small" },
                    { TComponentStyle.eComponentStyleEdge,     "Edge" },
                    { TComponentStyle.eComponentStyleDIP,      "DIP" },
                    { TComponentStyle.eComponentStyleSIP,      "SIP" },
                    { TComponentStyle.eComponentStyleSMT_SIP,  "SMT SIP" },
                    { TComponentStyle.eComponentStyleSOIC,     "SOIC" },
                    { TComponentStyle.eComponentStyleLCC,      "LCC" },
                    { TComponentStyle.eComponentStyleBGA,      "BGA" },
                    { TComponentStyle.eComponentStylePGA,      "PGA" },
                });

        /// <summary>
        /// Each text is a number followed by " Angle". The entries are listed as 45, 90, 0, 135,
        /// which is not numeric order, and enumerating the Dictionary does not promise any order
        /// either.
        /// </summary>
        public static readonly IReadOnlyDictionary<TPolygonReliefAngle, string> cPolygonReliefAngle =
            new ReadOnlyDictionary<TPolygonReliefAngle, string>(
                new Dictionary<TPolygonReliefAngle, string>
                {
                    {TPolygonReliefAngle.e45Degree, "45 Angle"},
                    {TPolygonReliefAngle.e90Degree, "90 Angle"},
                    {TPolygonReliefAngle.e0Degree, "0 Angle"},
                    {TPolygonReliefAngle.e135Degree, "135 Angle"},
                });

        /// <summary>
        /// Ten categories whose text may be shorter than the member name:
        /// eRuleCategory_PasteAndSolderMask shows "Mask", and eRuleCategory_PowerPlane shows
        /// "Plane". Nothing in this type links a category key to any of the rule arrays further
        /// down.
        /// </summary>
        public static readonly IReadOnlyDictionary<TRuleCategory, string> cRuleCategoryStrings = new ReadOnlyDictionary<TRuleCategory, string>(
                new Dictionary<TRuleCategory, string>
                {
                    { TRuleCategory.eRuleCategory_Electrical, "Electrical" },
                    { TRuleCategory.eRuleCategory_Routing, "Routing" },
                    { TRuleCategory.eRuleCategory_SMT, "SMT" },
                    { TRuleCategory.eRuleCategory_PasteAndSolderMask, "Mask" },
                    { TRuleCategory.eRuleCategory_PowerPlane, "Plane" },
                    { TRuleCategory.eRuleCategory_Testpoint, "Testpoint" },
                    { TRuleCategory.eRuleCategory_OtherManufacturing, "Manufacturing" },
                    { TRuleCategory.eRuleCategory_HighSpeed, "High Speed" },
                    { TRuleCategory.eRuleCategory_ComponentPlacement, "Placement" },
                    { TRuleCategory.eRuleCategory_SignalIntegrity, "Signal Integrity" },
                });

        /// <summary>
        /// Eleven TShape values. The text is set per key and does not follow the member name:
        /// eCircle shows "Round", eRound shows "Circle", and ePadCenteredRectangular shows
        /// "RotatedRect". Code that matches shapes by their displayed text must go through this
        /// map, not ToString().
        /// </summary>
        public static readonly IReadOnlyDictionary<TShape, string> cPadShapeStrings = new ReadOnlyDictionary<TShape, string>(
        new Dictionary<TShape, string>
        {
                { TShape.eNoShape, "NoShape" },
                { TShape.eCircle, "Round" },
                { TShape.eRectangular, "Rectangular" },
                { TShape.eOctagonal, "Octagonal" },
                { TShape.eRound, "Circle" },
                { TShape.ePadArc, "Arc" },
                { TShape.ePadTerminator, "Terminator" },
                { TShape.ePadRoundRectangular, "RoundRect" },
                { TShape.ePadCenteredRectangular, "RotatedRect" },
                { TShape.ePadRoundedRectangular, "Rounded Rectangle" },
                { TShape.ePadCustomShapeProgrammable, "Custom Shape" },
        });

        public static readonly IReadOnlyDictionary<TShapeSubKind, string> cPadCusomShapeSubKindStrings = new ReadOnlyDictionary<TShapeSubKind, string>(
        new Dictionary<TShapeSubKind, string>
        {
                { TShapeSubKind.eNoShapeSubKind, "" },
                { TShapeSubKind.eOctagonal, "Octagonal Finger" },
                { TShapeSubKind.eRounded, "Rounded Finger" },
        });

        public static readonly IReadOnlyDictionary<TDaisyChainStyle, string> cDaisyChainPadStyleStrings = new ReadOnlyDictionary<TDaisyChainStyle, string>(
        new Dictionary<TDaisyChainStyle, string>
        {
                { TDaisyChainStyle.eLoad, "Load" },
                { TDaisyChainStyle.eTerminator, "Terminator" },
                { TDaisyChainStyle.eSource, "Source" },
        });

        public static readonly IReadOnlyDictionary<TPolyHatchStyle, string> cPolyHatchStyleStrings = new ReadOnlyDictionary<TPolyHatchStyle, string>(
        new Dictionary<TPolyHatchStyle, string>
        {
                { TPolyHatchStyle.ePolyHatch90, "90-Degree Hatch" },
                { TPolyHatchStyle.ePolyHatch45, "45-Degree Hatch" },
                { TPolyHatchStyle.ePolyHatchVertical, "Vertical Hatch" },
                { TPolyHatchStyle.ePolyHatchHorizontal, "Horizontal Hatch" },
                { TPolyHatchStyle.eNoHatching, "No Hatching" },
                { TPolyHatchStyle.ePolySolid, "Solid" },
        });

        public static readonly IReadOnlyDictionary<TStringType, string> cStringTypeStrings = new ReadOnlyDictionary<TStringType, string>(
        new Dictionary<TStringType, string>
        {
                { TStringType.eStringType_Free, "Free" },
                { TStringType.eStringType_Designator, "Designator" },
                { TStringType.eStringType_Comment, "Comment" },
        });

        public static readonly IReadOnlyDictionary<TUnit, string> cUnitStrings = new ReadOnlyDictionary<TUnit, string>(
        new Dictionary<TUnit, string>
        {
                { TUnit.eUnitMM, "mm" },
                { TUnit.eUnitMil, "mil" },
        });

        public static readonly IReadOnlyDictionary<TPolygonType, string> cPolygonType = new ReadOnlyDictionary<TPolygonType, string>(
        new Dictionary<TPolygonType, string>
        {
                { TPolygonType.ePolygon, "Polygon" },
                { TPolygonType.eSplitPlane, "Split Plane" },
                { TPolygonType.eCoverlayOutline, "CoverlayOutline" },
        });

        public static readonly IReadOnlyDictionary<TRouteLayer, string> cRoutingLayerStrings = new ReadOnlyDictionary<TRouteLayer, string>(
        new Dictionary<TRouteLayer, string>
        {
                { TRouteLayer.eRouteLayerNotUsed, "Not Used" },
                { TRouteLayer.eRouteLayerHorizontal, "Horizontal" },
                { TRouteLayer.eRouteLayerVertical, "Vertical" },
                { TRouteLayer.eRouteLayerAny, "Any" },
                { TRouteLayer.eRouteLayer1OClock, "1 O\"Clock" },
                { TRouteLayer.eRouteLayer2OClock, "2 O\"Clock" },
                { TRouteLayer.eRouteLayer4OClock, "4 O\"Clock" },
                { TRouteLayer.eRouteLayer5OClock, "5 O\"Clock" },
                { TRouteLayer.eRouteLayer45Up, "45 Up" },
                { TRouteLayer.eRouteLayer45Down, "45 Down" },
                { TRouteLayer.eRouteLayerFanOut, "Fan Out" },
                { TRouteLayer.eRouteLayerAutomatic, "Automatic" },
        });

        public static readonly IReadOnlyDictionary<TRouteVia, string> cRouteViaStrings = new ReadOnlyDictionary<TRouteVia, string>(
        new Dictionary<TRouteVia, string>
        {
                { TRouteVia.eRouteVia_ThroughHole, "Through Hole" },
                { TRouteVia.eRouteVia_Blind_Buried_Adjacent, "Blind Buried (Adjacent Layers)" },
                { TRouteVia.eRouteVia_Blind_Buried_Any, "Blind Buried (Any Layer Pair)" },
                { TRouteVia.eRouteVia_Undefined, "xxx" },
        });

        public static readonly IReadOnlyDictionary<TThermalReliefDefinedType, string> cThermalReliefDefinedTypeStrings = new ReadOnlyDictionary<TThermalReliefDefinedType, string>(
        new Dictionary<TThermalReliefDefinedType, string>
        {
                { TThermalReliefDefinedType.eThermalReliefType_Rule, "Rule type profile" },
                { TThermalReliefDefinedType.eThermalReliefType_User, "User type profile" },
                { TThermalReliefDefinedType.eThermalReliefType_Default, "Default profile" },
        });

        /// <summary>
        /// This map and cScopeObjectIdStrings below both key the same eight TScopeObjectId values
        /// but use different wording, such as "Wire" against "Track/Arc", "Pin" against "Thru-Hole
        /// Pad", and "NoObject" against "None". Only Via, Fill, Polygon and Keep-Out read the same
        /// in both. Text taken from one map is not found by searching the other.
        /// </summary>
        public static readonly IReadOnlyDictionary<TScopeObjectId, string> cRuleObjectStrings = new ReadOnlyDictionary<TScopeObjectId, string>(
            new Dictionary<TScopeObjectId, string>
            {
                { TScopeObjectId.eNoScopeObject, "NoObject" },
                { TScopeObjectId.eScopeTrackorArc, "Wire" },
                { TScopeObjectId.eScopeThruHolePad, "Pin" },
                { TScopeObjectId.eScopeSmdPad, "Smd" },
                { TScopeObjectId.eScopeVia, "Via" },
                { TScopeObjectId.eScopeFill, "Fill" },
                { TScopeObjectId.eScopePolygon, "Polygon" },
                { TScopeObjectId.eScopeKeepout, "Keep-Out" },
            });

        public static readonly IReadOnlyDictionary<TScopeObjectId, string> cScopeObjectIdStrings = new ReadOnlyDictionary<TScopeObjectId, string>(
           new Dictionary<TScopeObjectId, string>
           {
                { TScopeObjectId.eNoScopeObject, "None" },
                { TScopeObjectId.eScopeTrackorArc, "Track/Arc" },
                { TScopeObjectId.eScopeThruHolePad, "Thru-Hole Pad" },
                { TScopeObjectId.eScopeSmdPad, "Smd Pad" },
                { TScopeObjectId.eScopeVia, "Via" },
                { TScopeObjectId.eScopeFill, "Fill" },
                { TScopeObjectId.eScopePolygon, "Polygon" },
                { TScopeObjectId.eScopeKeepout, "Keep-Out" },
           });

        // set of rules that can be violated on-line while routingTrack, Polygon or Component
        public static readonly TRuleKind[] OnLineRuleSet = new[] {
          TRuleKind.eRule_Clearance,
          TRuleKind.eRule_MaxMinWidth,
          TRuleKind.eRule_RoutingViaStyle,
          TRuleKind.eRule_ShortCircuit,
          TRuleKind.eRule_SMDToCorner,
           TRuleKind.eRule_SMDNeckDown,
          TRuleKind.eRule_SMDToPlane,
          TRuleKind.eRule_MinimumAnnularRing,
          TRuleKind.eRule_AcuteAngle,
          TRuleKind.eRule_MaxMinHoleSize,
           TRuleKind.eRule_UnconnectedPin,
          TRuleKind.eRule_LayerPair,
          TRuleKind.eRule_TestPointUsage,
          TRuleKind.eRule_TestPointStyle,
          TRuleKind.eRule_AssyTestPointUsage,
          TRuleKind.eRule_AssyTestPointStyle,
          TRuleKind.eRule_MaxMinHeight,
          TRuleKind.eRule_ParallelSegment,
          TRuleKind.eRule_MaxMinLength,
          TRuleKind.eRule_MatchedLengths,
          TRuleKind.eRule_DaisyChainStubLength,
          TRuleKind.eRule_MaximumViaCount,
          TRuleKind.eRule_ViasUnderSMD,
          TRuleKind.eRule_ConfinementConstraint,
          TRuleKind.eRule_ComponentClearance,
          TRuleKind.eRule_DifferentialPairsRouting,
          TRuleKind.eRule_HoleToHoleClearance,
          TRuleKind.eRule_MinimumSolderMaskSliver,
          TRuleKind.eRule_SilkToSolderMaskClearance,
          TRuleKind.eRule_SilkToSilkClearance,

          TRuleKind.eRule_NetAntennae,
          TRuleKind.eRule_RoutingLayers,
          TRuleKind.eRule_SMDPADEntry,
          TRuleKind.eRule_ModifiedPolygon,
          TRuleKind.eRule_BoardOutlineClearance,
          TRuleKind.eRule_Creepage
        };

        // set of rules that can be violated on-line while routingTrack, Polygon or Component
        public static readonly TRuleKind[] InteractiveRuleSet = new[] {
          TRuleKind.eRule_Clearance,
          TRuleKind.eRule_BoardOutlineClearance
        };

        /// <summary>
        /// UnaryRuleSet (54 kinds) and BinaryRuleSet (10 kinds) share no member. Together they
        /// still do not hold every rule kind in this type: eRule_FanoutControl, in cRoutingRules,
        /// is in neither. GroupRuleSet overlaps both, taking eRule_ComponentClearance from the
        /// binary set and its other four kinds from the unary set.
        /// </summary>
        public static readonly TRuleKind[] UnaryRuleSet = {
          TRuleKind.eRule_MaxMinWidth,
          TRuleKind.eRule_MatchedLengths,
          TRuleKind.eRule_MaxMinLength,
          TRuleKind.eRule_DaisyChainStubLength,
          TRuleKind.eRule_PowerPlaneConnectStyle,
          TRuleKind.eRule_RoutingTopology,
          TRuleKind.eRule_RoutingPriority,
          TRuleKind.eRule_RoutingLayers,
          TRuleKind.eRule_RoutingCornerStyle,
          TRuleKind.eRule_RoutingViaStyle,
          TRuleKind.eRule_PowerPlaneClearance,
          TRuleKind.eRule_SolderMaskExpansion,
          TRuleKind.eRule_PasteMaskExpansion,
          TRuleKind.eRule_BrokenNets,
          TRuleKind.eRule_ViasUnderSMD,
          TRuleKind.eRule_MaximumViaCount,
          TRuleKind.eRule_MinimumAnnularRing,
          TRuleKind.eRule_ConfinementConstraint,
          TRuleKind.eRule_SMDToCorner,
          TRuleKind.eRule_AcuteAngle,
          TRuleKind.eRule_ComponentRotations,
          TRuleKind.eRule_PermittedLayers,
          TRuleKind.eRule_NetsToIgnore,  // not actual though since it does not depend from primitives form the rule scope
          TRuleKind.eRule_Overshoot_FallingEdge,
          TRuleKind.eRule_Overshoot_RisingEdge,
          TRuleKind.eRule_Undershoot_FallingEdge,
          TRuleKind.eRule_Undershoot_RisingEdge,
          TRuleKind.eRule_MaxMinImpedance,
          TRuleKind.eRule_SignalTopValue,
          TRuleKind.eRule_SignalBaseValue,
          TRuleKind.eRule_FlightTime_RisingEdge,
          TRuleKind.eRule_FlightTime_FallingEdge,
          TRuleKind.eRule_MaxSlope_RisingEdge,
          TRuleKind.eRule_MaxSlope_FallingEdge,
          TRuleKind.eRule_TestPointStyle,
          TRuleKind.eRule_TestPointUsage,
          TRuleKind.eRule_AssyTestPointStyle,
          TRuleKind.eRule_AssyTestPointUsage,
          TRuleKind.eRule_UnconnectedPin,
          TRuleKind.eRule_SMDNeckDown,
          TRuleKind.eRule_SMDToPlane,
          TRuleKind.eRule_MaxMinHoleSize,
          TRuleKind.eRule_LayerStack,
          TRuleKind.eRule_SignalStimulus,
          TRuleKind.eRule_SupplyNets,
          TRuleKind.eRule_LayerPair,
          TRuleKind.eRule_MaxMinHeight,
          TRuleKind.eRule_DifferentialPairsRouting,
          TRuleKind.eRule_NetAntennae,
          TRuleKind.eRule_SMDPADEntry,
          TRuleKind.eRule_ModifiedPolygon,
          TRuleKind.eRule_BoardOutlineClearance,
          TRuleKind.eRule_BackDrilling,
          TRuleKind.eRule_ReturnPath

        };

        /// <summary>
        /// Ten kinds. Every one of them is also in OnLineRuleSet above except
        /// eRule_PolygonConnectStyle.
        /// </summary>
        public static readonly TRuleKind[] BinaryRuleSet = {
          TRuleKind.eRule_Clearance,
          TRuleKind.eRule_ParallelSegment,
          TRuleKind.eRule_ShortCircuit,
          TRuleKind.eRule_ComponentClearance,
          TRuleKind.eRule_PolygonConnectStyle,
          TRuleKind.eRule_HoleToHoleClearance,
          TRuleKind.eRule_MinimumSolderMaskSliver,
          TRuleKind.eRule_SilkToSolderMaskClearance,
          TRuleKind.eRule_SilkToSilkClearance,
          TRuleKind.eRule_Creepage
         };

        /// <summary>
        /// Each of these five kinds also appears in cPlacementRules, except eRule_ModifiedPolygon,
        /// which appears in cElectricalRules instead.
        /// </summary>
        public static readonly TRuleKind[] GroupRuleSet = new[] {
          TRuleKind.eRule_ComponentClearance,
          TRuleKind.eRule_PermittedLayers,
          TRuleKind.eRule_ConfinementConstraint,
          TRuleKind.eRule_MaxMinHeight,
          TRuleKind.eRule_ModifiedPolygon
        };

        /// <summary>
        /// Twenty-eight kinds. Compared with OnLineRuleSet, this set adds eRule_BrokenNets,
        /// eRule_BackDrilling and eRule_PermittedLayers. It leaves out eleven of the on-line kinds,
        /// among them the four test-point kinds, eRule_ComponentClearance, eRule_RoutingLayers and
        /// eRule_Creepage. The two kinds of InteractiveRuleSet, Clearance and
        /// BoardOutlineClearance, are in both this set and the on-line set.
        /// </summary>
        public static readonly TRuleKind[] cDefaultBatchRuleSet = new[] {
          TRuleKind.eRule_Clearance,
          TRuleKind.eRule_ParallelSegment,
          TRuleKind.eRule_MaxMinWidth,
          TRuleKind.eRule_MaxMinLength,
          TRuleKind.eRule_MatchedLengths,
          TRuleKind.eRule_DaisyChainStubLength,
          TRuleKind.eRule_ShortCircuit,
          TRuleKind.eRule_BrokenNets,
          TRuleKind.eRule_MaximumViaCount,
          TRuleKind.eRule_UnconnectedPin,
          TRuleKind.eRule_SMDToPlane,
          TRuleKind.eRule_SMDNeckDown,
          TRuleKind.eRule_MaxMinHoleSize,
          TRuleKind.eRule_MinimumAnnularRing,
          TRuleKind.eRule_AcuteAngle,
          TRuleKind.eRule_ConfinementConstraint,
          TRuleKind.eRule_SMDToCorner,
          TRuleKind.eRule_MaxMinHeight,
          TRuleKind.eRule_HoleToHoleClearance,
          TRuleKind.eRule_MinimumSolderMaskSliver,
          TRuleKind.eRule_SilkToSolderMaskClearance,
          TRuleKind.eRule_SilkToSilkClearance,
          TRuleKind.eRule_NetAntennae,
          TRuleKind.eRule_SMDPADEntry,
          TRuleKind.eRule_ModifiedPolygon,
          TRuleKind.eRule_BoardOutlineClearance,
          TRuleKind.eRule_BackDrilling,
          TRuleKind.eRule_PermittedLayers
        };


        /// <summary>
        /// Turns a component style into query text. eComponentStyleUnknown gives "All". The two
        /// small styles share the test CompPinCount &lt; 5, and the SMT one joins it to
        /// IsSMTComponent with And. A 4-pin part passes the pin test (4 &lt; 5), and a 5-pin part
        /// fails it. The parentheses are part of each string, so it keeps its grouping when joined
        /// to further And or Or terms.
        /// </summary>
        public static readonly IReadOnlyDictionary<TComponentStyle, string> cExpression_ComponentStyle = new ReadOnlyDictionary<TComponentStyle, string>(
        new Dictionary<TComponentStyle, string>
        {
                { TComponentStyle.eComponentStyleUnknown, "All" },
                { TComponentStyle.eComponentStyleSmall, "(CompPinCount < 5)" },
                { TComponentStyle.eComponentStyleSmallSMD, "(IsSMTComponent And (CompPinCount < 5))" },
                { TComponentStyle.eComponentStyleEdge, "IsEdgeConnector" },
                { TComponentStyle.eComponentStyleDIP, "IsDIP" },
                { TComponentStyle.eComponentStyleSIP, "IsSIP" },
                { TComponentStyle.eComponentStyleSMT_SIP, "IsSMSIP" },
                { TComponentStyle.eComponentStyleSOIC, "IsSOIC" },
                { TComponentStyle.eComponentStyleLCC, "IsLCC" },
                { TComponentStyle.eComponentStyleBGA, "IsBGA" },
                { TComponentStyle.eComponentStylePGA, "IsPGA" },
        });

        // Expression Index Strings.
        public const string cExpression_InNet = "InNet";
        /// <summary>
        /// These constants are keywords placed into query text, and the parser sees the value, not
        /// the field name. For example, cExpression_InDiffPair holds the full word
        /// "InDifferentialPair". Each value is compared exactly, so changing its spelling changes
        /// which expressions it matches.
        /// </summary>
        public const string cExpression_InNetClass = "InNetClass";
        public const string cExpression_OnLayer = "OnLayer";
        public const string cExpression_InPadClass = "InPadClass";
        public const string cExpression_InFromToClass = "InFromToClass";
        public const string cExpression_InComponentClass = "InComponentClass";
        public const string cExpression_HasPad = "HasPad";
        public const string cExpression_HasFootprint = "HasFootprint";
        public const string cExpression_InComponent = "InComponent";
        public const string cExpression_InFromTo = "InFromTo";
        public const string cExpression_InDiffPair = "InDifferentialPair";
        public const string cExpression_InDiffPairClass = "InDifferentialPairClass";
        public const string cExpression_InxSignalClass = "InxSignalClass";
        public const string cExpression_IsVia = "IsVia";
        public const string cExpression_IsPad = "IsPad";
        public const string cExpression_InPolygon = "InPolygon";
        /// <summary>
        /// Unlike its neighbours, this is a complete parenthesized expression rather than one
        /// keyword. A pad matches only if it is also on the multi layer. The outer parentheses keep
        /// it one unit when it is joined to other terms with And or Or.
        /// </summary>
        public const string cExpression_IsThruHolePad = "(IsPad And OnMultiLayer)";
        public const string cExpression_InLayerStackRegion = "InLayerStackRegion";
        public const string cExpression_InTestPoint_PadViaType = "InTestPoint_PadViaType";
        public const string cExpression_InDrillLayerPair = "InDrillLayerPair";
        public const string cExpression_IsObjectKind = "IsObjectKind";
        public const string cExpression_WithinRoom = "WithinRoom";

        /// <summary>
        /// The parentheses around each text are only grouping in the source and do not become part
        /// of the string. These are display words, such as "Thru Hole" with a space, not query
        /// keywords like the constants above.
        /// </summary>
        public static readonly IReadOnlyDictionary<TTestPoint_PadViaType, string> cTestPoint_PadViaType_Strings = new ReadOnlyDictionary<TTestPoint_PadViaType, string>(
        new Dictionary<TTestPoint_PadViaType, string>
        {
                { TTestPoint_PadViaType.ePadType_ThruHole, ("Thru Hole") },
                { TTestPoint_PadViaType.ePadType_SMD, ("SMD") },
                { TTestPoint_PadViaType.ePadType_Via, ("Via") },
        });

        // Precision constants for mouse location
        public const int cFullPrecision_Mil = 4;
        /// <summary>
        /// The default mouse-location precision (3) is one step below the full precision (4). As
        /// separate constants, raising one does not move the other.
        /// </summary>
        public const int cDefaultPrecision_Mil = 3;

        //************************************************************************
        //****************** CONSTANT B **********************
        //************************************************************************

        public const string cComponentFlipWarning = "Warning: you are attempting to flip a component to the same side of the board.\rTo flip a component to the other side of the board use the L shortcut key. Ýo you wish to continue?";
        public static readonly IReadOnlyDictionary<TNormalMaskDimKind, string> cMaskDimHighlightStrings = new ReadOnlyDictionary<TNormalMaskDimKind, string>(
        new Dictionary<TNormalMaskDimKind, string>
        {
                { TNormalMaskDimKind.eMaskDimNormalVisible, ("Normal") },
                { TNormalMaskDimKind.eMaskDimMasked, ("Mask") },
                { TNormalMaskDimKind.eMaskDimDimmed, ("Dim") },
        });

        /// <summary>
        /// All seven scalable kinds also appear in cExplorableObjectKinds. eRegionObject is among
        /// them and, as noted for cObjectIdStrings, has no text there.
        /// </summary>
        public static readonly TObjectId[] cDefaultScalableObjects =
        {
            TObjectId.eArcObject, TObjectId.eTrackObject, TObjectId.ePolyObject, TObjectId.eTextObject,
            TObjectId.eRegionObject, TObjectId.ePadObject, TObjectId.eViaObject
        };

        /// <summary>
        /// The nine rule arrays from here down to cPlacementRules hold 51 rule kinds in total, and
        /// no kind appears in two of them. Kinds such as the overshoot, flight-time and impedance
        /// rules in UnaryRuleSet appear in none of the nine.
        /// </summary>
        public static readonly TRuleKind[] cElectricalRules = {
          TRuleKind.eRule_Clearance,
          TRuleKind.eRule_ShortCircuit,
          TRuleKind.eRule_BrokenNets,
          TRuleKind.eRule_UnconnectedPin,
          TRuleKind.eRule_ModifiedPolygon,
          TRuleKind.eRule_Creepage
        };

        /// <summary>
        /// Of the 51 kinds across the nine rule arrays, eRule_FanoutControl is the only one that is
        /// in neither UnaryRuleSet nor BinaryRuleSet. Every other kind here is unary.
        /// </summary>
        public static readonly TRuleKind[] cRoutingRules = {
          TRuleKind.eRule_RoutingLayers,
          TRuleKind.eRule_MaxMinWidth,
          TRuleKind.eRule_RoutingViaStyle,
          TRuleKind.eRule_RoutingTopology,
          TRuleKind.eRule_RoutingPriority,
          TRuleKind.eRule_RoutingCornerStyle,
          TRuleKind.eRule_FanoutControl,
          TRuleKind.eRule_DifferentialPairsRouting
        };

        public static readonly TRuleKind[] cSMTRules = {
          TRuleKind.eRule_SMDToCorner,
          TRuleKind.eRule_SMDToPlane,
          TRuleKind.eRule_SMDNeckDown,
          TRuleKind.eRule_SMDPADEntry
        };

        /// <summary>
        /// Both mask kinds are in UnaryRuleSet and in neither OnLineRuleSet nor
        /// cDefaultBatchRuleSet.
        /// </summary>
        public static readonly TRuleKind[] cMaskRules = {
          TRuleKind.eRule_SolderMaskExpansion,
          TRuleKind.eRule_PasteMaskExpansion
        };

        /// <summary>
        /// eRule_PolygonConnectStyle is the one binary kind here. The two power-plane kinds are
        /// unary.
        /// </summary>
        public static readonly TRuleKind[] cPlaneRules = {
          TRuleKind.eRule_PowerPlaneClearance,
          TRuleKind.eRule_PolygonConnectStyle,
          TRuleKind.eRule_PowerPlaneConnectStyle
        };

        /// <summary>
        /// All four test-point kinds are in OnLineRuleSet, and none of them is in
        /// cDefaultBatchRuleSet.
        /// </summary>
        public static readonly TRuleKind[] cTestpointRules = {
          TRuleKind.eRule_TestPointStyle,
          TRuleKind.eRule_TestPointUsage,
          TRuleKind.eRule_AssyTestPointStyle,
          TRuleKind.eRule_AssyTestPointUsage
        };

        /// <summary>
        /// Ten kinds. Four of them are binary: hole-to-hole clearance, solder mask sliver and the
        /// two silk clearances. All ten are in OnLineRuleSet, and all but eRule_LayerPair are in
        /// the batch set.
        /// </summary>
        public static readonly TRuleKind[] cManufacturingRules = {
          TRuleKind.eRule_MinimumAnnularRing,
          TRuleKind.eRule_AcuteAngle,
          TRuleKind.eRule_MaxMinHoleSize,
          TRuleKind.eRule_LayerPair,
          TRuleKind.eRule_HoleToHoleClearance,
          TRuleKind.eRule_MinimumSolderMaskSliver,
          TRuleKind.eRule_SilkToSolderMaskClearance,
          TRuleKind.eRule_SilkToSilkClearance,
          TRuleKind.eRule_NetAntennae,
          TRuleKind.eRule_BoardOutlineClearance
        };

        /// <summary>
        /// eRule_ReturnPath is in UnaryRuleSet but in neither the on-line nor the batch set.
        /// eRule_BackDrilling is in the batch set but not the on-line set.
        /// </summary>
        public static readonly TRuleKind[] cHighSpeedRules = {
          TRuleKind.eRule_ParallelSegment,
          TRuleKind.eRule_MaxMinLength,
          TRuleKind.eRule_MatchedLengths,
          TRuleKind.eRule_DaisyChainStubLength,
          TRuleKind.eRule_ViasUnderSMD,
          TRuleKind.eRule_MaximumViaCount,
          TRuleKind.eRule_BackDrilling,
          TRuleKind.eRule_ReturnPath
        };

        /// <summary>
        /// eRule_NetsToIgnore and eRule_ComponentRotations are in neither the on-line nor the batch
        /// set. The other four placement kinds are each in at least one of them.
        /// </summary>
        public static readonly TRuleKind[] cPlacementRules = {
          TRuleKind.eRule_ComponentClearance,
          TRuleKind.eRule_ComponentRotations,
          TRuleKind.eRule_PermittedLayers,
          TRuleKind.eRule_NetsToIgnore,
          TRuleKind.eRule_ConfinementConstraint,
          TRuleKind.eRule_MaxMinHeight
        };

        /// <summary>
        /// Forty-eight layers. The top layer is at index 0, mid layers 1 to 30 at indexes 1 to 30,
        /// and the bottom layer at index 31. Internal planes 1 to 16 follow at indexes 32 to 47. A
        /// plane therefore never sits between two signal layers in this array, and an index past 31
        /// always means a plane.
        /// </summary>
        public static readonly TV6_Layer[] V6_ElectricalLayers =
        {
            TV6_Layer.eV6_TopLayer,
            TV6_Layer.eV6_MidLayer1, TV6_Layer.eV6_MidLayer2, TV6_Layer.eV6_MidLayer3, TV6_Layer.eV6_MidLayer4, TV6_Layer.eV6_MidLayer5,
            TV6_Layer.eV6_MidLayer6, TV6_Layer.eV6_MidLayer7, TV6_Layer.eV6_MidLayer8, TV6_Layer.eV6_MidLayer9, TV6_Layer.eV6_MidLayer10,
            TV6_Layer.eV6_MidLayer11, TV6_Layer.eV6_MidLayer12, TV6_Layer.eV6_MidLayer13, TV6_Layer.eV6_MidLayer14, TV6_Layer.eV6_MidLayer15,
            TV6_Layer.eV6_MidLayer16, TV6_Layer.eV6_MidLayer17, TV6_Layer.eV6_MidLayer18, TV6_Layer.eV6_MidLayer19, TV6_Layer.eV6_MidLayer20,
            TV6_Layer.eV6_MidLayer21, TV6_Layer.eV6_MidLayer22, TV6_Layer.eV6_MidLayer23, TV6_Layer.eV6_MidLayer24, TV6_Layer.eV6_MidLayer25,
            TV6_Layer.eV6_MidLayer26, TV6_Layer.eV6_MidLayer27, TV6_Layer.eV6_MidLayer28, TV6_Layer.eV6_MidLayer29, TV6_Layer.eV6_MidLayer30,
            TV6_Layer.eV6_BottomLayer,
            TV6_Layer.eV6_InternalPlane1, TV6_Layer.eV6_InternalPlane2, TV6_Layer.eV6_InternalPlane3, TV6_Layer.eV6_InternalPlane4,
            TV6_Layer.eV6_InternalPlane5, TV6_Layer.eV6_InternalPlane6, TV6_Layer.eV6_InternalPlane7, TV6_Layer.eV6_InternalPlane8,
            TV6_Layer.eV6_InternalPlane9, TV6_Layer.eV6_InternalPlane10, TV6_Layer.eV6_InternalPlane11, TV6_Layer.eV6_InternalPlane12,
            TV6_Layer.eV6_InternalPlane13, TV6_Layer.eV6_InternalPlane14, TV6_Layer.eV6_InternalPlane15, TV6_Layer.eV6_InternalPlane16
        };

        /// <summary>
        /// Nineteen kinds. Compared with PrimitiveObjects, this list adds the net, component,
        /// polygon, dimension, coordinate, class, from-to, differential pair and violation kinds,
        /// and it leaves out eConnectionObject.
        /// </summary>
        public static readonly TObjectId[] cExplorableObjectKinds =
        {
            TObjectId.eArcObject, TObjectId.ePadObject, TObjectId.eViaObject, TObjectId.eTrackObject, TObjectId.eTextObject,
            TObjectId.eFillObject, TObjectId.eNetObject, TObjectId.eComponentObject, TObjectId.ePolyObject, TObjectId.eRegionObject,
            TObjectId.eComponentBodyObject, TObjectId.eDimensionObject, TObjectId.eCoordinateObject, TObjectId.eClassObject,
            TObjectId.eRuleObject, TObjectId.eFromToObject, TObjectId.eDifferentialPairObject, TObjectId.eViolationObject,
            TObjectId.eEmbeddedBoardObject
        };

        // Strings are listed in the order of the attribute values, starting at 0.
        public static readonly IReadOnlyDictionary<TPrimitiveAttribute, string> cPrimitiveAttributeStrings_Explorer = CreateOrdinalStrings<TPrimitiveAttribute>(
            "Object Kind", "String Type", "Layer", "Restricted for Layer", "Net", "Component",
            "X1", "Y1", "X2", "Y2", "Width", "Height",
            "Keepout", "Keepout Restriction - Via", "Keepout Restriction - Track", "Keepout Restriction - Copper",
            "Keepout Restriction - SMD Pad", "Keepout Restriction - TH Pad",
            "Locked", "Color", "Nodes", "Hide", "Designator", "Show Designator", "Auto Assigned Name",
            "Component Comment", "Show Comment", "Lock Strings", "Flipped On Layer", "Component Type", "Footprint",
            "Channel Offset", "Rotation", "Lock Primitives", "String", "Text Height", "Text Width", "Stroke Font",
            "Autoposition", "Mirror", "Via Diameter", "Hole Size", "Hole Tolerance (+)", "Hole Tolerance (-)",
            "Pin/Pkg Length", "Start Layer", "Stop Layer", "Drill Pair",
            "Testpoint - Top", "Testpoint - Bottom", "Fabrication Testpoint - Top", "Fabrication Testpoint - Bottom",
            "Assembly Testpoint - Top", "Assembly Testpoint - Bottom",
            "Solder Mask Tenting - Top", "Solder Mask Tenting - Bottom", "Solder Mask Override",
            "Use Separate Solder Mask Expansion", "Solder Mask Expansion", "Solder Mask Expansion - Top",
            "Solder Mask Expansion - Bottom", "Solder Mask Expansion Mode", "Apply Solder Mask Expansion From The Hole Edge",
            "Electrical Type", "Plated", "Paste Mask Override", "Paste Mask Enabled", "Paste Mask Expansion",
            "Paste Mask Uses Percent", "Paste Mask Percent", "Paste Mask Expansion Mode",
            "Radius", "Start Angle", "Stop Angle", "Size (Coord/Dimen)", "Line Width (Coord/Dimen)", "Unit Style",
            "Pour Over Same Net", "Remove Dead Copper", "Grid Size", "Track Width", "Hatching Style", "Surround Pads With",
            "Minimum Primitive Size", "Remove Islands By Area", "Island Area Threshold", "Remove Narrow Necks",
            "Neck Width Threshold", "Arc Approximation",
            "Rule Enabled", "Rule Priority", "Scope 1", "Scope 2", "Rule Attributes", "Rule Comment", "Rule Type",
            "Class Type", "Class Members", "Rule Category", "Primitive 1", "Primitive 2", "Violation Description",
            "From Pad", "To Pad", "Positive Net", "Negative Net", "Gather Control", "PadStack Settings",
            "Dimension Format", "Dimension Unit", "Dimension Precision", "Dimension Prefix", "Dimension Suffix",
            "Dimension Text Line Width", "Dimension Text Height", "Dimension Text Gap", "Dimension Font",
            "Dimension Text Position", "Arrow Size", "Arrow Line Width", "Arrow Position", "Arrow Length", "Arrow Gap",
            "Dot", "Dot Size", "Extension Offset", "Extension Line Width", "Extension Pick Gap", "Leader Shape",
            "Angular Step", "Stack Mode",
            "Shape (All Layers)", "X Size (All Layers)", "Y Size (All Layers)",
            "Shape (Top Layer)", "X Size (Top Layer)", "Y Size (Top Layer)",
            "Shape (Mid Layer 1)", "X Size (Mid Layer 1)", "Y Size (Mid Layer 1)",
            "Shape (Mid Layer 2)", "X Size (Mid Layer 2)", "Y Size (Mid Layer 2)",
            "Shape (Mid Layer 3)", "X Size (Mid Layer 3)", "Y Size (Mid Layer 3)",
            "Shape (Mid Layer 4)", "X Size (Mid Layer 4)", "Y Size (Mid Layer 4)",
            "Shape (Mid Layer 5)", "X Size (Mid Layer 5)", "Y Size (Mid Layer 5)",
            "Shape (Mid Layer 6)", "X Size (Mid Layer 6)", "Y Size (Mid Layer 6)",
            "Shape (Mid Layer 7)", "X Size (Mid Layer 7)", "Y Size (Mid Layer 7)",
            "Shape (Mid Layer 8)", "X Size (Mid Layer 8)", "Y Size (Mid Layer 8)",
            "Shape (Mid Layer 9)", "X Size (Mid Layer 9)", "Y Size (Mid Layer 9)",
            "Shape (Mid Layer 10)", "X Size (Mid Layer 10)", "Y Size (Mid Layer 10)",
            "Shape (Mid Layer 11)", "X Size (Mid Layer 11)", "Y Size (Mid Layer 11)",
            "Shape (Mid Layer 12)", "X Size (Mid Layer 12)", "Y Size (Mid Layer 12)",
            "Shape (Mid Layer 13)", "X Size (Mid Layer 13)", "Y Size (Mid Layer 13)",
            "Shape (Mid Layer 14)", "X Size (Mid Layer 14)", "Y Size (Mid Layer 14)",
            "Shape (Mid Layer 15)", "X Size (Mid Layer 15)", "Y Size (Mid Layer 15)",
            "Shape (Mid Layer 16)", "X Size (Mid Layer 16)", "Y Size (Mid Layer 16)",
            "Shape (Mid Layer 17)", "X Size (Mid Layer 17)", "Y Size (Mid Layer 17)",
            "Shape (Mid Layer 18)", "X Size (Mid Layer 18)", "Y Size (Mid Layer 18)",
            "Shape (Mid Layer 19)", "X Size (Mid Layer 19)", "Y Size (Mid Layer 19)",
            "Shape (Mid Layer 20)", "X Size (Mid Layer 20)", "Y Size (Mid Layer 20)",
            "Shape (Mid Layer 21)", "X Size (Mid Layer 21)", "Y Size (Mid Layer 21)",
            "Shape (Mid Layer 22)", "X Size (Mid Layer 22)", "Y Size (Mid Layer 22)",
            "Shape (Mid Layer 23)", "X Size (Mid Layer 23)", "Y Size (Mid Layer 23)",
            "Shape (Mid Layer 24)", "X Size (Mid Layer 24)", "Y Size (Mid Layer 24)",
            "Shape (Mid Layer 25)", "X Size (Mid Layer 25)", "Y Size (Mid Layer 25)",
            "Shape (Mid Layer 26)", "X Size (Mid Layer 26)", "Y Size (Mid Layer 26)",
            "Shape (Mid Layer 27)", "X Size (Mid Layer 27)", "Y Size (Mid Layer 27)",
            "Shape (Mid Layer 28)", "X Size (Mid Layer 28)", "Y Size (Mid Layer 28)",
            "Shape (Mid Layer 29)", "X Size (Mid Layer 29)", "Y Size (Mid Layer 29)",
            "Shape (Mid Layer 30)", "X Size (Mid Layer 30)", "Y Size (Mid Layer 30)",
            "Shape (Bottom Layer)", "X Size (Bottom Layer)", "Y Size (Bottom Layer)",
            "Swap Pad ID", "Swap Part ID", "Owner Part ID", "Row Count", "Col Count", "Row Spacing", "Column Spacing",
            "Link To Embedded Board Origin", "Embedded Document Name", "Cutout", "Cavity Height", "Body Projection",
            "Use TrueType Fonts", "TrueType Font Name", "Bold", "Italic", "Remove Loops", "Inverted",
            "Inverted Border Width", "Enable Pin Swapping", "Enable Part Swapping", "Drill Type", "Hole Type",
            "Hole Length", "Hole Rotation", "Bounding Rectangle Width", "Bounding Rectangle Height",
            "Use Inverted Rectangle", "Text Justification", "Inverted Text Offset", "Ignore On-Line Violations",
            "Pad Corner Radius (%) (All Layers)", "Pad Corner Radius (%) (Top Layer)",
            "Pad Corner Radius (%) (Mid Layer 1)", "Pad Corner Radius (%) (Mid Layer 2)", "Pad Corner Radius (%) (Mid Layer 3)",
            "Pad Corner Radius (%) (Mid Layer 4)", "Pad Corner Radius (%) (Mid Layer 5)", "Pad Corner Radius (%) (Mid Layer 6)",
            "Pad Corner Radius (%) (Mid Layer 7)", "Pad Corner Radius (%) (Mid Layer 8)", "Pad Corner Radius (%) (Mid Layer 9)",
            "Pad Corner Radius (%) (Mid Layer 10)", "Pad Corner Radius (%) (Mid Layer 11)", "Pad Corner Radius (%) (Mid Layer 12)",
            "Pad Corner Radius (%) (Mid Layer 13)", "Pad Corner Radius (%) (Mid Layer 14)", "Pad Corner Radius (%) (Mid Layer 15)",
            "Pad Corner Radius (%) (Mid Layer 16)", "Pad Corner Radius (%) (Mid Layer 17)", "Pad Corner Radius (%) (Mid Layer 18)",
            "Pad Corner Radius (%) (Mid Layer 19)", "Pad Corner Radius (%) (Mid Layer 20)", "Pad Corner Radius (%) (Mid Layer 21)",
            "Pad Corner Radius (%) (Mid Layer 22)", "Pad Corner Radius (%) (Mid Layer 23)", "Pad Corner Radius (%) (Mid Layer 24)",
            "Pad Corner Radius (%) (Mid Layer 25)", "Pad Corner Radius (%) (Mid Layer 26)", "Pad Corner Radius (%) (Mid Layer 27)",
            "Pad Corner Radius (%) (Mid Layer 28)", "Pad Corner Radius (%) (Mid Layer 29)", "Pad Corner Radius (%) (Mid Layer 30)",
            "Pad Corner Radius (%) (Bottom Layer)",
            "Override Color", "Body 3-D Color", "Body 3-D Color Opacity", "Text Kind",
            "BarCode Full Width", "BarCode Full Height", "BarCode X Margin", "BarCode Y Margin", "BarCode Min Width",
            "BarCode Type", "BarCode Render Mode", "BarCode Inverted", "BarCode Text Font Name", "BarCode Show Text",
            "Pad Jumper ID", "Pad X Offset", "Pad Y Offset", "Model Type", "Model Rotation X", "Model Rotation Y",
            "Model Rotation Z", "Model Z", "Model Standoff Height (Extruded)", "Model Overall Height (Extruded)",
            "Model Radius (Cylinder/Sphere)", "Model Height (Cylinder)", "Model Checksum", "Identifier", "IsModified",
            "Max Amplitude", "Amplitude Increment", "Gap", "Gap Increment", "Style", "Hide Jumpers",
            "Library", "Library Template", "Linked To Library", "Text", "Border Space Type",
            "Is Waived", "Author Of Waive", "Reason To Waive", "Custom Thermal Relief", "Propagation Delay", "Area",
            "Corner Mode", "Chamfer/Fillet Size", "Track Width", "Optimal Void Rotation", "IPC 4761 Via Type",
            "Tenting Side", "Tenting Material", "Covering Side", "Covering Material", "Plugging Side", "Plugging Material",
            "Filling Side", "Filling Material", "Capping Side", "Capping Material",
            "Top Counterhole Depth", "Top Counterhole Angle", "Bottom Counterhole Depth", "Bottom Counterhole Angle");

        // Strings are listed in the order of the attribute values, starting at 0.
        public static readonly IReadOnlyDictionary<TPrimitiveAttribute, string> cPrimitiveAttributeStrings_Filter = CreateOrdinalStrings<TPrimitiveAttribute>(
            "ObjectKind", "StringType", "Layer", "Restricted", "Net", "Component",
            "X1", "Y1", "X2", "Y2", "Width", "Height",
            "Keepout", "KeepoutRestrictionsVia", "KeepoutRestrictionsTrack", "KeepoutRestrictionsCopper",
            "KeepoutRestrictionsSMDPad", "KeepoutRestrictionsTHPad",
            "Locked", "Color", "NetNodes", "Hide", "Name", "ShowName", "AutoAssignedName",
            "Comment", "ShowComment", "ComponentStringsLocked", "ComponentFlippedOnLayer", "ComponentType", "Footprint",
            "ChannelOffset", "Rotation", "LockPrimitives", "StringText", "TextHeight", "TextWidth", "StrokeFont",
            "AutoPosition", "Mirror", "ViaDiameter", "HoleDiameter", "HolePositiveTolerance", "HoleNegativeTolerance",
            "Pad_PinLength", "StartLayer", "StopLayer", "DrillPair",
            "TestpointTop", "TestpointBottom", "TestpointFabTop", "TestpointFabBottom",
            "TestpointAssyTop", "TestpointAssyBottom",
            "SolderMaskTentingTop", "SolderMaskTentingBottom", "SolderMaskOverride",
            "UseSeparateSolderMaskExpansion", "SolderMaskExpansion", "SolderMaskExpansionTop",
            "SolderMaskExpansionBottom", "SolderMaskExpansionMode", "SolderMaskExpansionFromHoleEdge",
            "PadElectricalType", "PadIsPlated", "PasteMaskOverride", "PasteMaskEnabled", "PasteMaskExpansion",
            "PasteMaskUsePercent", "PasteMaskPercent", "PasteMaskExpansionMode",
            "ArcRadius", "ArcStartAngle", "ArcStopAngle", "CoordinateDimensionSize", "CoordinateDimensionLineWidth",
            "CoordinateDimensionUnitStyle",
            "PolygonPourOverSameNet", "PolygonRemoveDeadCopper", "PolygonGridSize", "PolygonTrackWidth",
            "PolygonHatchingStyle", "PolygonSurroundPads", "PolygonMinimumPrimitiveSize", "PolygonRemoveIslandsByArea",
            "PolygonIslandAreaThreshold", "PolygonRemoveNarrowNecks", "PolygonNeckWidthThreshold", "PolygonArcApproximation",
            "RuleEnabled", "RulePriority", "RuleScope1", "RuleScope2", "RuleAttributes", "RuleComment", "RuleType",
            "ClassType", "ClassMembers", "RuleCategory", "ViolatingPrimitive1", "ViolatingPrimitive2", "ViolationDescription",
            "FromToPad1", "FromToPad2", "Positive Net", "Negative Net", "Gather Control", "PadStackSettings",
            "DimensionTextFormat", "DimensionTextUnit", "DimensionTextPrecision", "DimensionTextPrefix", "DimensionTextSuffix",
            "DimensionTextLineWidth", "DimensionTextHeight", "DimensionTextGap", "DimensionTextFont",
            "DimensionTextPosition", "DimensionArrowSize", "DimensionArrowLineWidth", "DimensionArrowPosition",
            "DimensionArrowLength", "DimensionArrowGap",
            "LeaderDimensionDot", "LeaderDimensionDotSize", "DimensionExtensionOffset", "DimensionExtensionLineWidth",
            "DimensionExtensionPickGap", "LeaderDimensionShape", "RadialDimensionAngularStep", "PadStackMode",
            "PadShape_AllLayers", "PadXSize_AllLayers", "PadYSize_AllLayers",
            "PadShape_TopLayer", "PadXSize_TopLayer", "PadYSize_TopLayer",
            "PadShape_MidLayer1", "PadXSize_MidLayer1", "PadYSize_MidLayer1",
            "PadShape_MidLayer2", "PadXSize_MidLayer2", "PadYSize_MidLayer2",
            "PadShape_MidLayer3", "PadXSize_MidLayer3", "PadYSize_MidLayer3",
            "PadShape_MidLayer4", "PadXSize_MidLayer4", "PadYSize_MidLayer4",
            "PadShape_MidLayer5", "PadXSize_MidLayer5", "PadYSize_MidLayer5",
            "PadShape_MidLayer6", "PadXSize_MidLayer6", "PadYSize_MidLayer6",
            "PadShape_MidLayer7", "PadXSize_MidLayer7", "PadYSize_MidLayer7",
            "PadShape_MidLayer8", "PadXSize_MidLayer8", "PadYSize_MidLayer8",
            "PadShape_MidLayer9", "PadXSize_MidLayer9", "PadYSize_MidLayer9",
            "PadShape_MidLayer10", "PadXSize_MidLayer10", "PadYSize_MidLayer10",
            "PadShape_MidLayer11", "PadXSize_MidLayer11", "PadYSize_MidLayer11",
            "PadShape_MidLayer12", "PadXSize_MidLayer12", "PadYSize_MidLayer12",
            "PadShape_MidLayer13", "PadXSize_MidLayer13", "PadYSize_MidLayer13",
            "PadShape_MidLayer14", "PadXSize_MidLayer14", "PadYSize_MidLayer14",
            "PadShape_MidLayer15", "PadXSize_MidLayer15", "PadYSize_MidLayer15",
            "PadShape_MidLayer16", "PadXSize_MidLayer16", "PadYSize_MidLayer16",
            "PadShape_MidLayer17", "PadXSize_MidLayer17", "PadYSize_MidLayer17",
            "PadShape_MidLayer18", "PadXSize_MidLayer18", "PadYSize_MidLayer18",
            "PadShape_MidLayer19", "PadXSize_MidLayer19", "PadYSize_MidLayer19",
            "PadShape_MidLayer20", "PadXSize_MidLayer20", "PadYSize_MidLayer20",
            "PadShape_MidLayer21", "PadXSize_MidLayer21", "PadYSize_MidLayer21",
            "PadShape_MidLayer22", "PadXSize_MidLayer22", "PadYSize_MidLayer22",
            "PadShape_MidLayer23", "PadXSize_MidLayer23", "PadYSize_MidLayer23",
            "PadShape_MidLayer24", "PadXSize_MidLayer24", "PadYSize_MidLayer24",
            "PadShape_MidLayer25", "PadXSize_MidLayer25", "PadYSize_MidLayer25",
            "PadShape_MidLayer26", "PadXSize_MidLayer26", "PadYSize_MidLayer26",
            "PadShape_MidLayer27", "PadXSize_MidLayer27", "PadYSize_MidLayer27",
            "PadShape_MidLayer28", "PadXSize_MidLayer28", "PadYSize_MidLayer28",
            "PadShape_MidLayer29", "PadXSize_MidLayer29", "PadYSize_MidLayer29",
            "PadShape_MidLayer30", "PadXSize_MidLayer30", "PadYSize_MidLayer30",
            "PadShape_BottomLayer", "PadXSize_BottomLayer", "PadYSize_BottomLayer",
            "SwapPadID", "SwapPartID", "OwnerPartID", "EmbeddedBoard_RowCount", "EmbeddedBoard_ColCount",
            "EmbeddedBoard_RowSpacing", "EmbeddedBoard_ColumnSpacing", "EmbeddedBoard_OriginMode",
            "EmbeddedBoard_DocumentName", "IsCutoutRegion", "CavityHeight", "BodyProjection",
            "UseTrueTypeFonts", "FontName", "IsBold", "IsItalic", "RemoveLoops", "IsTextInverted",
            "InvertedTextBorder", "EnablePinSwapping", "EnablePartSwapping", "DrillType", "HoleType",
            "SlotHoleLength", "HoleRotation", "InvertedRectangleWidth", "InvertedRectangleHeight",
            "UseInvertedRectangle", "InvertedTextJustification", "TextOffsetFromInvertedRectangle", "PolygonIgnoreViolations",
            "Pad_CornerRadius_AllLayers", "Pad_CornerRadius_TopLayer",
            "Pad_CornerRadius_MidLayer1", "Pad_CornerRadius_MidLayer2", "Pad_CornerRadius_MidLayer3",
            "Pad_CornerRadius_MidLayer4", "Pad_CornerRadius_MidLayer5", "Pad_CornerRadius_MidLayer6",
            "Pad_CornerRadius_MidLayer7", "Pad_CornerRadius_MidLayer8", "Pad_CornerRadius_MidLayer9",
            "Pad_CornerRadius_MidLayer10", "Pad_CornerRadius_MidLayer11", "Pad_CornerRadius_MidLayer12",
            "Pad_CornerRadius_MidLayer13", "Pad_CornerRadius_MidLayer14", "Pad_CornerRadius_MidLayer15",
            "Pad_CornerRadius_MidLayer16", "Pad_CornerRadius_MidLayer17", "Pad_CornerRadius_MidLayer18",
            "Pad_CornerRadius_MidLayer19", "Pad_CornerRadius_MidLayer20", "Pad_CornerRadius_MidLayer21",
            "Pad_CornerRadius_MidLayer22", "Pad_CornerRadius_MidLayer23", "Pad_CornerRadius_MidLayer24",
            "Pad_CornerRadius_MidLayer25", "Pad_CornerRadius_MidLayer26", "Pad_CornerRadius_MidLayer27",
            "Pad_CornerRadius_MidLayer28", "Pad_CornerRadius_MidLayer29", "Pad_CornerRadius_MidLayer30",
            "Pad_CornerRadius_BottomLayer",
            "BodyColor3DOverride", "BodyColor3D", "BodyColor3DOpacity", "TextKind",
            "BarCodeFullWidth", "BarCodeFullHeight", "BarCodeXMargin", "BarCodeYMargin", "BarCodeMinWidth",
            "BarCodeType", "BarCodeRenderMode", "BarCodeInverted", "BarCodeFontName", "BarCodeShowText",
            "Pad_JumperID", "PadXOffset", "PadYOffset", "ModelType", "ModelRotationX", "ModelRotationY",
            "ModelRotationZ", "ModelZ", "StandoffHeight", "OverallHeight",
            "ModelCylinderSphereRadius", "ModelCylinderHeight", "ModelChecksum", "Identifier", "IsModified",
            "MaxAmplitude", "AmplitudeIncrement", "Gap", "GapIncrement", "Style", "HideJumpers",
            "PadViaLibrary", "PadViaLibraryTemplate", "PadViaLinkedToTemplate", "Text", "InvertedBorderSpaceType",
            "IsWaived", "WaiveAuthor", "WaiveReason", "PadViaCustomThermalProfile", "PropagationDelay", "Area",
            "CornerMode", "ChamferFilletSize", "TrackWidth", "OptimalVoidRotation", "IPC4761ViaType",
            "TentingSide", "TentingMaterial", "CoveringSide", "CoveringMaterial", "PluggingSide", "PluggingMaterial",
            "FillingSide", "FillingMaterial", "CappingSide", "CappingMaterial",
            "TopCounterholeDepth", "TopCounterholeAngle", "BottomCounterholeDepth", "BottomCounterholeAngle");

        /// <summary>
        /// Six kinds, each of which also appears in both PrimitiveObjects and
        /// cExplorableObjectKinds. A kind missing here fails any membership test against this
        /// array, whatever the other arrays say.
        /// </summary>
        public static readonly TObjectId[] ObjectsDynamicallyAssignableByNet =
        {
            TObjectId.eArcObject, TObjectId.ePadObject, TObjectId.eViaObject, TObjectId.eTrackObject,
            TObjectId.eFillObject, TObjectId.eRegionObject
        };

        // Strings are listed in the order of the object id values, starting at 0.
        public static readonly IReadOnlyDictionary<TViewableObjectID, string> cViewableObjectIDStrings = CreateOrdinalStrings<TViewableObjectID>(
            "None", "Arc", "Pad", "Via", "Track", "Text", "Fill", "Connection", "Net", "Component", "Poly",
            "Linear Dimension", "Angular Dimension", "Radial Dimension", "Leader Dimension", "Datum Dimension",
            "Baseline Dimension", "Center Dimension", "Original Dimension", "Linear Diameter Dimension",
            "Radial Diameter Dimension", "Coordinate", "Class",
            "Clearance Rule", "Parallel Segment Rule", "Max Min Width Rule", "Max Min Length Rule", "Matched Lengths Rule",
            "Daisy Chain Stub Length Rule", "Power Plane Connect Style Rule", "Routing Topology Rule",
            "Routing Priority Rule", "Routing Layers Rule", "Routing Corner Style Rule", "Routing Via Style Rule",
            "Power Plane Clearance Rule", "Solder Mask Expansion Rule", "Paste Mask Expansion Rule", "Short Circuit Rule",
            "Broken Nets Rule", "Vias Under SMD Rule", "Maximum Via Count Rule", "Minimum Annular Ring Rule",
            "Polygon Connect Style Rule", "Acute Angle Rule", "Confinement Constraint Rule", "SMD To Corner Rule",
            "Component Clearance Rule", "Component Rotations Rule", "Permitted Layers Rule", "Nets To Ignore Rule",
            "Signal Stimulus Rule", "Overshoot Falling Edge Rule", "Overshoot Rising Edge Rule",
            "Undershoot Falling Edge Rule", "Undershoot Rising Edge Rule", "Max Min Impedance Rule",
            "Signal Top Value Rule", "Signal Base Value Rule", "Flight Time Rising Edge Rule",
            "Flight Time Falling Edge Rule", "Layer Stack Rule", "Max Slope Rising Edge Rule",
            "Max Slope Falling Edge Rule", "Supply Nets Rule", "Max Min Hole Size Rule",
            "Bare-board Fabrication Test Point Style Rule", "Bare-board Fabrication Test Point Usage Rule",
            "Unconnected Pin Rule", "SMD To Plane Rule", "SMD Neck Down Rule", "Layer Pair Rule",
            "Fanout Control Rule", "Max Min Height Rule", "Differential Pairs Rule", "Hole To Hole Clearance Rule",
            "Minimum Solder Mask Sliver Rule", "Silk To Solder Mask Clearance Rule", "Silk To Silk Clearance Rule",
            "Net Antennae Rule", "From To", "Differential Pair", "Violation", "Board", "Board Outline", "Group",
            "Clipboard", "Split Plane", "Embedded Board", "Region", "3D Body",
            "In-circuit Assembly Test Point Style Rule", "In-circuit Assembly Test Point Usage Rule",
            "Owner draw component", "Drill Table", "Via Stitching", "Layer Stack Table", "Design View", "Board Region",
            "Silk To Board Region Clearance Rule            ", "Accordion Object", "OLE Object", "SMD Entry",
            "Via Shielding", "Modified Polygon", "Multiline Text", "Board Outline Clearance", "Coverlay Poly",
            "Pin Pair", "Max Via Stub Length (BackDrilling rule)", "Stacked Via", "Staggered Via", "Creepage Rule",
            "Return Path", "Rectangle");

        /// <summary>
        /// The cutoff is one billion. Doubling it gives 2000000000, which still fits under
        /// int.MaxValue (2147483647). Tripling it overflows int, so sums involving it should be
        /// done in long.
        /// </summary>
        public const int cInfiniteCutoff = 1000000000;

        public const int MaxDrawingSymbolsForSymbols = 16;

        public const string ProgramName = "PCB";

        public const string cPCBInspectorViewName = "PCBObjectInspector";

        /// <summary>
        /// MinV3Layer and MaxV3Layer bound TV3_Layer by two of its members. A loop such as for (var
        /// l = MinV3Layer; l &lt;= MaxV3Layer; l++) visits every underlying number between them,
        /// including any number that names no member.
        /// </summary>
        public const TV3_Layer MinV3Layer = TV3_Layer.eV3_TopLayer;
        public const TV3_Layer MaxV3Layer = TV3_Layer.eV3_ViaHoleLayer;

        /// <summary>
        /// The same rule applies to the plot-layer bounds. They compare by underlying number, so
        /// they follow the declaration order of TV3_PlotLayer.
        /// </summary>
        public const TV3_PlotLayer MinV3PlotLayer = TV3_PlotLayer.eV3_TopLayerPlot;
        public const TV3_PlotLayer MaxV3PlotLayer = TV3_PlotLayer.eV3_BottomPadMasterPlot;

        public const int MaxAnsiTextChars = 4096;

        // View modes
        public const int cPredefinedLayerSetCount = 5;
        /// <summary>
        /// The four single-layer captions are also the values of cSingleLayerModeIDs below, but in
        /// a different order. There GrayScale is key 0, Monochrome key 1, Hide key 2 and ShowAll
        /// key 3. The order in which these constants are declared says nothing about mode numbers.
        /// </summary>
        public const string cSingleLayer_Hide = "Hide Other Layers";
        public const string cSingleLayer_GrayScale = "Gray Scale Other Layers";
        public const string cSingleLayer_Monochrome = "Monochrome Other Layers";
        public const string cSingleLayer_ShowAll = "Not In Single Layer Mode";
        public static readonly IReadOnlyDictionary<TViewDisplayUnitsType, string> cUnitsDisplayNames = new ReadOnlyDictionary<TViewDisplayUnitsType, string>(
        new Dictionary<TViewDisplayUnitsType, string>
        {
                { TViewDisplayUnitsType.eViewUnitImperial, "Imperial" },
                { TViewDisplayUnitsType.eViewUnitMetric, "Metric" },
                { TViewDisplayUnitsType.eViewUnitBoth, "Both" },
        });

        public static readonly IReadOnlyDictionary<TDrawModeEx, string> cDrawModesDisplay = new ReadOnlyDictionary<TDrawModeEx, string>(
        new Dictionary<TDrawModeEx, string>
        {
                { TDrawModeEx.eDraw_Final, "Final" },
                { TDrawModeEx.eDraw_Draft, "Draft" },
                { TDrawModeEx.eDraw_Hidden, "Hidden" },
                { TDrawModeEx.eDraw_Multiple, "Multiple" },
        });

        // Strings are listed in the order of the single layer mode values, starting at 0.
        public static readonly IReadOnlyDictionary<TSingleLayerMode, string> cSingleLayerModeIDs = CreateOrdinalStrings<TSingleLayerMode>(
            cSingleLayer_GrayScale, cSingleLayer_Monochrome, cSingleLayer_Hide, cSingleLayer_ShowAll);

        /// <summary>
        /// Most of the setting-name strings from here down to cShowViaNets hold their field name
        /// without the leading c; cShowTestPoints, for example, holds "ShowTestPoints". The
        /// exceptions are this one, whose value is "ViewPropertiesFileName", and
        /// cNumDisplayableObjects, which is a count. Renaming a field does not change its text, and
        /// changing the text changes the name that is written and looked up.
        /// </summary>
        public const string cViewPropertiesParamName = "ViewPropertiesFileName";
        public const int cNumDisplayableObjects = 12;
        public const string cPositiveSolderMaskStatus = "PositiveSolderMaskStatus";
        public const string cConvertSpecialStrings = "ConvertSpecialStrings";
        public const string cShowTestPoints = "ShowTestPoints";
        public const string cShowOriginMarker = "ShowOriginMarker";
        public const string cShowStatusInfo = "ShowStatusInfo";

        public const string cShowPadNets = "ShowPadNets";
        public const string cShowPadNumbers = "ShowPadNumbers";
        public const string cShowViaNets = "ShowViaNets";

        public const string cPlaneDrawingMode = "PlaneDrawingMode";

        /// <summary>
        /// Three plane draw modes, each a combination of Outlined or Solid with Layer or Net
        /// coloring. Only these three combinations have text.
        /// </summary>
        public static readonly IReadOnlyDictionary<TPlaneDrawMode, string> cPlaneDrawModeIds = new ReadOnlyDictionary<TPlaneDrawMode, string>(
            new Dictionary<TPlaneDrawMode, string>
            {
                { TPlaneDrawMode.ePlaneDraw_OutlinedLayerColored, "Outlined Layer Colored" },
                { TPlaneDrawMode.ePlaneDraw_OutlinedNetColored, "Outlined Net Colored" },
                { TPlaneDrawMode.ePlaneDraw_SolidNetColored, "Solid Net Colored" },
            });

        public const string cDisplayNetNamesOnTracks = "DisplayNetNamesOnTracks";

        /// <summary>
        /// Three ways of showing net names on tracks. The text sits next to the
        /// cDisplayNetNamesOnTracks name string but is not linked to it in code.
        /// </summary>
        public static readonly IReadOnlyDictionary<TDisplayNetNamesOnTracksKind, string> cDisplayNetNamesOnTracksIds = new ReadOnlyDictionary<TDisplayNetNamesOnTracksKind, string>(
        new Dictionary<TDisplayNetNamesOnTracksKind, string>
        {
                { TDisplayNetNamesOnTracksKind.eDisplayNetNamesOnTracks_DoNotDisplay, "Do Not Display" },
                { TDisplayNetNamesOnTracksKind.eDisplayNetNamesOnTracks_SingleAndCentered, "Single and Centered" },
                { TDisplayNetNamesOnTracksKind.eDisplayNetNamesOnTracks_Repeated, "Repeated" },
        });

        public const string cLayerTitle_ViolationMarkers = "Violation Markers";

        public static readonly IReadOnlyDictionary<RT_PCB.TAccordionStyle, string> cAccordionStyleStrings = new ReadOnlyDictionary<RT_PCB.TAccordionStyle, string>(
        new Dictionary<RT_PCB.TAccordionStyle, string>
        {
                { TAccordionStyle.eMiteredLines, "Mitered with Lines" },
                { TAccordionStyle.eMiteredArcs, "Mitered with Arcs" },
                { TAccordionStyle.eRounded, "Rounded" },
        });

        /// <summary>
        /// The mode texts do not echo the member names: eAccordion_Arcs shows "Trombone Object",
        /// and eAccordion_StartAngle shows "Sawtooth Object". The basic mode's "Accordion Object"
        /// is also an entry of cViewableObjectIDStrings.
        /// </summary>
        public static readonly IReadOnlyDictionary<RT_PCB.TAccordionMode, string> cAccordionMode =
            new ReadOnlyDictionary<RT_PCB.TAccordionMode, string>
            (
                new Dictionary<RT_PCB.TAccordionMode, string>
                {
                    { TAccordionMode.eAccordion_Basic, "Accordion Object" },
                    { TAccordionMode.eAccordion_Arcs, "Trombone Object" },
                    { TAccordionMode.eAccordion_StartAngle, "Sawtooth Object" },
                }
            );

        // Doc View names
        public const string cPCBNavigatorViewName = "PCBNavigator";
        /// <summary>
        /// View names are exact identifiers compared as text. cBoardInsightViewName holds
        /// "BoardInSight" with a capital S, so a case-sensitive comparison with "BoardInsight"
        /// fails.
        /// </summary>
        public const string cPCBEditorViewName = "PCBEditor";
        public const string cBoardInsightViewName = "BoardInSight";
        public const string cMultiviewViewName = "PCBMultiview";
        public const string cPCBRulesAndViolationsNavigatorViewName = "PCBRulesAndViolationsNavigator";
        public const string cPCB3DMovieEditorViewName = "PCB3DMoviesNavigator";
        public const string cPCBSelectionFilterName = "PCBSelectionFilter";
        public const string cPCBAdv3DConfigViewName = "Adv3DConfig";
        public const string cPCBAdv3DDevViewName = "Adv3DDev";

        // "Hidden" dev views
        public const string cFormDev3DRouted = "Dev_3DRouted";

        public const string cRouteToolPath = "Route Tool Path";

        /// <summary>
        /// Maps twelve 3D color kinds to packed unsigned color values, and the opacity map below
        /// keys the same twelve kinds. The solder-mask surface and thickness kinds share one value,
        /// as do the two silkscreen kinds. The paste-mask surface and thickness kinds differ.
        /// Several kinds default to 0u.
        /// </summary>
        public static readonly IReadOnlyDictionary<T3DConfigurationColorKind, uint> cDefault3DConfigurationColors = new ReadOnlyDictionary<T3DConfigurationColorKind, uint>(
        new Dictionary<T3DConfigurationColorKind, uint>
        {
                { T3DConfigurationColorKind.eBackgroundColorKind, 16777215u },
                { T3DConfigurationColorKind.eGridColorKind, 0u },
                { T3DConfigurationColorKind.eFineGridColorKind, 0u },
                { T3DConfigurationColorKind.eSolderMaskSurfaceColorKind, 3307556u },
                { T3DConfigurationColorKind.eSolderMaskThicknessKind, 3307556u },
                { T3DConfigurationColorKind.ePasteMaskSurfaceColorKind, 2402753u },
                { T3DConfigurationColorKind.eSilkscreenSurfaceColorKind, 16448250u },
                { T3DConfigurationColorKind.eSilkscreenThicknessKind, 16448250u },
                { T3DConfigurationColorKind.ePlatingColorKind, 0u },
                { T3DConfigurationColorKind.ePasteMaskThicknessKind, 0u },
                { T3DConfigurationColorKind.eMelnotroLicenseBarBackgroundColorKind, 4408131u },
                { T3DConfigurationColorKind.eMelnotroLicenseBarTextColorKind, 4408131u },
        });

        /// <summary>
        /// Every opacity lies between 0 and 1. The two solder-mask kinds share 0.6, the two grid
        /// kinds 0.5, and the two license-bar kinds 0. Int literals such as 1 convert exactly to
        /// the double value type.
        /// </summary>
        public static readonly IReadOnlyDictionary<T3DConfigurationColorKind, double> cDefault3DConfigurationColorsOpacity = new ReadOnlyDictionary<T3DConfigurationColorKind, double>(
        new Dictionary<T3DConfigurationColorKind, double>
        {
                { T3DConfigurationColorKind.eBackgroundColorKind, 1 },
                { T3DConfigurationColorKind.eGridColorKind, 0.5 },
                { T3DConfigurationColorKind.eFineGridColorKind, 0.5 },
                { T3DConfigurationColorKind.eSolderMaskSurfaceColorKind, 0.6 },
                { T3DConfigurationColorKind.eSolderMaskThicknessKind, 0.6 },
                { T3DConfigurationColorKind.ePasteMaskSurfaceColorKind, 1 },
                { T3DConfigurationColorKind.eSilkscreenSurfaceColorKind, 1 },
                { T3DConfigurationColorKind.eSilkscreenThicknessKind, 1 },
                { T3DConfigurationColorKind.ePlatingColorKind, 1 },
                { T3DConfigurationColorKind.ePasteMaskThicknessKind, 1 },
                { T3DConfigurationColorKind.eMelnotroLicenseBarBackgroundColorKind, 0 },
                { T3DConfigurationColorKind.eMelnotroLicenseBarTextColorKind, 0 }
        });

        /// <summary>
        /// Fourteen additional color types. Like the other arrays here, it is searched by value,
        /// and its order has no effect on a membership test.
        /// </summary>
        public static readonly TAdditionalColorType[] ValidAdditionalColorType = new TAdditionalColorType[]{
            TAdditionalColorType.eHighlightColor,
            TAdditionalColorType.eRouteGuideColor,
            TAdditionalColorType.eBoardLineColor,
            TAdditionalColorType.eBoardAreaColor,
            TAdditionalColorType.eSheetLineColor,
            TAdditionalColorType.eSheetAreaColor,
            TAdditionalColorType.eWorkspaceColor1,
            TAdditionalColorType.eWorkspaceColor2,
            TAdditionalColorType.eFirstDimensionLine,
            TAdditionalColorType.eSecondDimensionLine,
            TAdditionalColorType.eAreaRectangleSelection,
            TAdditionalColorType.eTouchRectangleSelection,
            TAdditionalColorType.eWaivedDRCErrorMarkers,
            TAdditionalColorType.eWaivedViolationMarkers
          };

        /// <summary>
        /// The scroll step of 80 divides cMaxScrollBarRange (32000) exactly 400 times, so stepping
        /// from 0 lands on the end of the range without a remainder.
        /// </summary>
        public const int cScrollStepDelta = 80;

        // Builds a read-only table whose keys are the enum values 0, 1, 2, ... in the order of the given strings.
        private static IReadOnlyDictionary<TEnum, string> CreateOrdinalStrings<TEnum>(params string[] strings) where TEnum : struct
        {
            // The Dictionary is filled first and then wrapped, so only the read-only wrapper
            // leaves the method and no caller can reach Add. Keys depend only on position, never
            // on member names. In cViewableObjectIDStrings, "None" becomes value 0, "Arc" value 1
            // and "Pad" value 2. In cSingleLayerModeIDs, cSingleLayer_GrayScale becomes value 0.
            var result = new Dictionary<TEnum, string>();
            // Enum.ToObject converts i without checking that a member with that number exists.
            // Surplus strings still produce keys, and when there are fewer strings than members,
            // the trailing members get no key, so the indexer throws for them. For a struct that
            // is not an enum, Enum.ToObject throws ArgumentException, which during static
            // initialization surfaces as TypeInitializationException. An empty argument list gives
            // an empty table. Each i is different, so Add never meets a duplicate key.
            for (int i = 0; i < strings.Length; i++)
                result.Add((TEnum)Enum.ToObject(typeof(TEnum), i), strings[i]);
            // The Explorer and Filter attribute tables pass through here with the same number of
            // strings, lined up by position. Key 2 is "Layer" in both, key 6 is "X1", and each pad
            // layer takes three consecutive keys for shape, X size and Y size. Inserting a string
            // into one list shifts every later key by one in that list only. Repeated text, such
            // as "Track Width" twice in the Explorer list, is allowed because only keys must be
            // unique.
            return new ReadOnlyDictionary<TEnum, string>(result);
        }
    }
}
