/*
 * Holds the schematic data model's fixed limits, file extensions, default texts and lists of
 * object kinds, all created once when the type is first used. The TObjectId arrays group kinds
 * such as spatial objects, schematic primitives and library primitives, and the TObjectSet fields
 * wrap either one of those arrays or a single kind for set-based filtering. Because the fields are
 * static, every caller reads the same instances.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel
{
  public static class SchDataConsts
  {
    public const int AlphabetLetterCount = 26;
    public const int CMaxV10Parameters = 8;
    public const int CMaxV15Parameters = 8;
    public const int CMaxV4PartFieldNames = 16;
    public const int CMaxV4Footprints = 4;
    public const int CMaxV4LibraryFields = 8;
    public const int MatchingIndexOffset = 100;
    public const string ModelTypePCBLIB = "PCBLIB";
    public const string ModelTypeSIM = "SIM";
    public const string ModelTypeVHDL = "VHDL";
    public const int MaxStreamNameLength = 31;
    public const int MaxUpdateStatusCount = 10;
    /// <summary>
    /// Matches the separator inside FmtEmbeddedImageIdString, so splitting a formatted id on it
    /// yields the "FileName=..." and "Orientation=..." parts.
    /// </summary>
    public const string FmtEmbeddedImageIdSeparator = "|";
    /// <summary>
    /// Composite format taking the file name as {0} and the orientation as {1}; formatting with
    /// "logo.png" and 0 gives "FileName=logo.png|Orientation=0".
    /// </summary>
    public const string FmtEmbeddedImageIdString = "FileName={0}|Orientation={1}";
    /// <summary>
    /// The extensions here are given without a leading dot.
    /// </summary>
    public const string FileExtensionSchematic = "sch";
    public const string FileExtensionTemplate = "dot";
    public const string FileExtensionReport = "rep";
    public const string FileExtensionComponentReport = "cmp";
    public const string FileExtensionCSV = "csv";
    public const string FileExtensionBOM = "bom";
    public const string DefaultText0 = "0";
    public const string DefaultTextStar = "*";
    public const string DefaultTextText = "Text";
    public const string ComponentDesignatorString = "Designator";
    public const string ComponentCommentString = "Comment";
    /// <summary>
    /// Both kinds also appear in SpatialObjectObjectIdSet; readonly fixes only the array reference,
    /// so writing an element would change the list for every user.
    /// </summary>
    public static readonly TObjectId[] ComponentAlwaysAccessibleObjectIdSet = new TObjectId[2]
    {
      TObjectId.eDesignator,
      TObjectId.eParameter
    };
    public static readonly TObjectId[] AdditionalObjectObjectIdSet = new TObjectId[8]
    {
      TObjectId.eImplementationParameter,
      TObjectId.eModelDatafile,
      TObjectId.ePortHarnessConnector,
      TObjectId.eMapDefiner,
      TObjectId.eDataLinkList,
      TObjectId.eAcceptedLogic,
      TObjectId.eRejectedLogic,
      TObjectId.eItemGroup
    };
    /// <summary>
    /// The declared length 66 must equal the entry count, since C# rejects an initializer whose
    /// count differs from the given size; adding or removing a kind means changing the number too,
    /// and the same holds for each sized array in this class.
    /// </summary>
    public static readonly TObjectId[] SpatialObjectObjectIdSet = new TObjectId[66]
    {
      TObjectId.eBezier,
      TObjectId.ePolyline,
      TObjectId.eBus,
      TObjectId.eLine,
      TObjectId.ePolygon,
      TObjectId.eArc,
      TObjectId.eEllipse,
      TObjectId.eRoundRectangle,
      TObjectId.eRectangle,
      TObjectId.eEllipticalArc,
      TObjectId.eBusEntry,
      TObjectId.eDimensionSchematic,
      TObjectId.eJunction,
      TObjectId.eIEEESymbol,
      TObjectId.ePowerObject,
      TObjectId.eLibText,
      TObjectId.eTextFrame,
      TObjectId.eWire,
      TObjectId.eNoERC,
      TObjectId.eImageObject,
      TObjectId.eSymbol,
      TObjectId.eLead,
      TObjectId.eSheetSymbol,
      TObjectId.eDesignator,
      TObjectId.eSchComponent,
      TObjectId.eParameter,
      TObjectId.eGraphicComponentBody,
      TObjectId.eParameterSet,
      TObjectId.eSheetEntry,
      TObjectId.eSheetNameText,
      TObjectId.ePolygonSchematic,
      TObjectId.eHarnessConnector,
      TObjectId.eSignalHarness,
      TObjectId.ePin,
      TObjectId.eHyperLink,
      TObjectId.eBookmark,
      TObjectId.eCrossOver,
      TObjectId.eViaSchematic,
      TObjectId.eCondition,
      TObjectId.eImplementationList,
      TObjectId.eImplementationParameters,
      TObjectId.ePort,
      TObjectId.eSheetFilenameText,
      TObjectId.eImplementationParameter,
      TObjectId.eModelDatafile,
      TObjectId.ePortHarnessConnector,
      TObjectId.eMapDefiner,
      TObjectId.eImplementationList,
      TObjectId.eDataLink,
      TObjectId.eDataLinkList,
      TObjectId.eAcceptedLogic,
      TObjectId.eItemGroup,
      TObjectId.ePCB3DBody,
      TObjectId.eCrossSheetConnector,
      TObjectId.eHarnessConnectorType,
      TObjectId.eHarnessEntry,
      TObjectId.eNote,
      TObjectId.eCompileMask,
      TObjectId.eProbe,
      TObjectId.eBlanket,
      TObjectId.eDifferentialPair,
      TObjectId.eErrorMarker,
      TObjectId.ePie,
      TObjectId.eTemplate,
      TObjectId.eLabel,
      TObjectId.eHarnessDefinition
    };
    /// <summary>
    /// Holds 44 kinds and, unlike the spatial list, leaves out eImplementationList, eDataLink and
    /// eAcceptedLogic.
    /// </summary>
    public static readonly TObjectId[] SchPrimitiveSet = new TObjectId[44]
    {
      TObjectId.eBezier,
      TObjectId.ePolyline,
      TObjectId.eBus,
      TObjectId.ePin,
      TObjectId.eLine,
      TObjectId.ePolygon,
      TObjectId.eArc,
      TObjectId.eEllipse,
      TObjectId.eRoundRectangle,
      TObjectId.eRectangle,
      TObjectId.eEllipticalArc,
      TObjectId.eBusEntry,
      TObjectId.eDimensionSchematic,
      TObjectId.eJunction,
      TObjectId.eIEEESymbol,
      TObjectId.ePowerObject,
      TObjectId.eLibText,
      TObjectId.eTextFrame,
      TObjectId.eWire,
      TObjectId.eNoERC,
      TObjectId.eImageObject,
      TObjectId.eSymbol,
      TObjectId.eLead,
      TObjectId.eSheetSymbol,
      TObjectId.eDesignator,
      TObjectId.eParameter,
      TObjectId.eGraphicComponentBody,
      TObjectId.eParameterSet,
      TObjectId.eSheetEntry,
      TObjectId.eHarnessConnector,
      TObjectId.eSignalHarness,
      TObjectId.eHyperLink,
      TObjectId.eBookmark,
      TObjectId.eCrossOver,
      TObjectId.eViaSchematic,
      TObjectId.eSchComponent,
      TObjectId.eCondition,
      TObjectId.eSheetFilenameText,
      TObjectId.eImplementationParameter,
      TObjectId.eModelDatafile,
      TObjectId.ePortHarnessConnector,
      TObjectId.eMapDefiner,
      TObjectId.eItemGroup,
      TObjectId.ePCB3DBody
    };
    /// <summary>
    /// The 18 library kinds include ePolygonSchematic, which SchPrimitiveSet lacks, so this list is
    /// not a subset of it.
    /// </summary>
    public static readonly TObjectId[] LibPrimitiveSet = new TObjectId[18]
    {
      TObjectId.eBezier,
      TObjectId.ePolyline,
      TObjectId.eLine,
      TObjectId.ePolygon,
      TObjectId.eArc,
      TObjectId.eEllipse,
      TObjectId.eRoundRectangle,
      TObjectId.eIEEESymbol,
      TObjectId.eLibText,
      TObjectId.eTextFrame,
      TObjectId.eImageObject,
      TObjectId.eSymbol,
      TObjectId.eLead,
      TObjectId.eRectangle,
      TObjectId.eEllipticalArc,
      TObjectId.ePolygonSchematic,
      TObjectId.ePin,
      TObjectId.eGraphicComponentBody
    };
    /// <summary>
    /// Static initializers run in textual order, so this line must stay below
    /// SpatialObjectObjectIdSet; placed above it, the constructor would receive null.
    /// </summary>
    public static readonly TObjectSet SpatialObjectSet = new TObjectSet(SchDataConsts.SpatialObjectObjectIdSet);
    public static readonly TObjectSet ParameterObjectSet = new TObjectSet(new TObjectId[1]
    {
      TObjectId.eParameter
    });
    public static readonly TObjectSet PinObjectSet = new TObjectSet(new TObjectId[1]
    {
      TObjectId.ePin
    });
    public static readonly TObjectSet ComponentObjectSet = new TObjectSet(new TObjectId[1]
    {
      TObjectId.eSchComponent
    });
    /// <summary>
    /// eImplementation appears in none of the TObjectId arrays above, only in this set.
    /// </summary>
    public static readonly TObjectSet ImplementationObjectSet = new TObjectSet(new TObjectId[1]
    {
      TObjectId.eImplementation
    });
    public static readonly TObjectSet WireObjectSet = new TObjectSet(new TObjectId[1]
    {
      TObjectId.eWire
    });
    /// <summary>
    /// Holds the list kind eMapDefinerList rather than the eMapDefiner kind used in the arrays
    /// above.
    /// </summary>
    public static readonly TObjectSet MapDefinerObjectSet = new TObjectSet(new TObjectId[1]
    {
      TObjectId.eMapDefinerList
    });
    /// <summary>
    /// Groups seven text-bearing kinds, including eNetLabel, which none of the TObjectId arrays
    /// above contain.
    /// </summary>
    public static readonly TObjectSet ComplexTextObjectSet = new TObjectSet(new TObjectId[7]
    {
      TObjectId.eNetLabel,
      TObjectId.eParameter,
      TObjectId.eParameterSet,
      TObjectId.eDesignator,
      TObjectId.ePort,
      TObjectId.ePortHarnessConnector,
      TObjectId.eHarnessEntry
    });
  }
}
