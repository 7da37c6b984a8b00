/*
 * Declares a contract for reading and, in part, writing size, shape, corner, mask, hole and offset
 * data, most of it looked up per TV7_Layer and the rest held once for the whole object. It extends
 * IMeasurementSystemProvider and IDataObject, so an implementer must supply those members too.
 * Values with both a Get and a Set member work as pairs on the same layer argument. Members with
 * only a getter are read-only through this interface.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public interface IPcbLayerSizeAndShapeDataObject : IMeasurementSystemProvider, IDataObject
{
    /// <summary>
    /// Width and height come back as separate int calls, each for one layer.
    /// </summary>
    int GetXStackSizeOnLayer(TV7_Layer layer);

    int GetYStackSizeOnLayer(TV7_Layer layer);

    TShape GetStackShapeOnLayer(TV7_Layer layer);

    /// <summary>
    /// This method is used for cases when Corner Radius Type is Percentage because in that case we need Percentage per Layer 
    /// in order to be able to fill Corner Radius pcb object correctly.
    /// </summary>
    byte GetCornerRadiusStackSizeOnLayerLegacy(TV7_Layer layer);

    /// <summary>
    /// Returns the geometry as an IPCB_RegionShape, where GetStackShapeOnLayer returns only a
    /// TShape value.
    /// </summary>
    IPCB_RegionShape GetShapeGeometryOnLayer(TV7_Layer layer);

    int TranslateXCoordForSet(int value);

    int TranslateYCoordForSet(int value);

    void EditShape(TV7_Layer layer);

    TPadMode GetMode();

    // "Custom" is the shape that looks like cut ones
    TShapeSubKind GetCustomShapeKind(TV7_Layer layer);

    /// <summary>
    /// Each of the four corner flags has its own getter and layer-keyed setter, so corners are read
    /// and changed one at a time.
    /// </summary>
    bool GetCustomShapeUpperLeftCornerSelected(TV7_Layer layer);
    void SetCustomShapeUpperLeftCornerSelectedOnLayer(TV7_Layer layer, bool value);

    bool GetCustomShapeUpperRightCornerSelected(TV7_Layer layer);
    void SetCustomShapeUpperRightCornerSelectedOnLayer(TV7_Layer layer, bool value);

    bool GetCustomShapeLowerLeftCornerSelected(TV7_Layer layer);
    void SetCustomShapeLowerLeftCornerSelectedOnLayer(TV7_Layer layer, bool value);

    bool GetCustomShapeLowerRightCornerSelected(TV7_Layer layer);
    void SetCustomShapeLowerRightCornerSelectedOnLayer(TV7_Layer layer, bool value);

    bool GetEnablePasteLayer(TV7_Layer layer);
    void SetEnablePasteLayer(TV7_Layer layer, bool value);

    bool GetTentedSolderLayer(TV7_Layer layer);
    void SetTentedSolderLayer(TV7_Layer layer, bool value);

    TMaskExpansionMode GetMaskExpansionMode(TV7_Layer layer);
    void SetMaskExpansionMode(TV7_Layer layer, TMaskExpansionMode value);

    int GetMaskExpansion(TV7_Layer layer);
    void SetMaskExpansion(TV7_Layer layer, int value);

    /// <summary>
    /// The percent value can be set, but the flag for whether the percent is used has only a getter
    /// here.
    /// </summary>
    double GetPasteMaskExpansionPercent(TV7_Layer layer);
    void SetPasteMaskExpansionPercent(TV7_Layer layer, double value);

    bool GetUsePercentPasteMaskExpansion(TV7_Layer layer);

    bool GetSolderFromHoleEdge(TV7_Layer layer);
    void SetSolderFromHoleEdge(TV7_Layer layer, bool value);

    /// <summary>
    /// This setting takes no layer, unlike the other solder and mask members.
    /// </summary>
    bool GetUseSameShapesForTopAndBottomSolder();
    void SetUseSameShapesForTopAndBottomSolder(bool value);

    /// <summary>
    /// The hole members that follow are read-only properties with no layer argument.
    /// </summary>
    TExtendedHoleType HoleType { get; }

    int HoleSize { get; }

    int HolePositiveTolerance { get; }

    int HoleNegativeTolerance { get; }

    int HoleWidth { get; }

    double HoleRotation { get; }

    int XPadOffsetAllLayers { get; }

    int YPadOffsetAllLayers { get; }

    bool Plated { get; }

    PadFeatureType TopCounterHoleFeature { get; }

    int TopCounterHoleFeatureSize { get; }

    /// <summary>
    /// Unlike the top pair above, the bottom feature and its size both have setters.
    /// </summary>
    PadFeatureType BottomCounterHoleFeature { get; set; }

    int BottomCounterHoleFeatureSize { get; set; }

    bool IsSmdPad { get; }

    void SetSharedUnionLocked(TV7_Layer layer, bool value);

    bool GetSharedUnionLocked(TV7_Layer layer);

    bool IsSignalLayer { get; }

    int GetXPadOffsetOnLayer(TV7_Layer layer);

    int GetYPadOffsetOnLayer(TV7_Layer layer);

    SimpleModePadType GetSimpleModePadType();

    /// <summary>
    /// This is the only layer member that is a settable property rather than a method argument.
    /// </summary>
    TV7_Layer Layer { get; set; }

    /// <summary>
    /// The corner-radius percent, size and use-percent flag can each be read and set per layer,
    /// unlike the legacy byte getter above, which is read-only.
    /// </summary>
    double GetStackCRPctExOnLayer(TV7_Layer layer);

    void SetStackCRPctExOnLayer(TV7_Layer layer, double value);

    int GetStackCRSizeOnLayer(TV7_Layer layer);

    void SetStackCRSizeOnLayer(TV7_Layer layer, int value);

    bool GetStackCRUsePercentOnLayer(TV7_Layer layer);

    void SetStackCRUsePercentOnLayer(TV7_Layer layer, bool value);

    int GetDonutOuterDiameterOnLayer(TV7_Layer layer);

    void SetDonutOuterDiameterOnLayer(TV7_Layer layer, int value);

    int GetDonutWidthOnLayer(TV7_Layer layer);

    void SetDonutWidthOnLayer(TV7_Layer layer, int value);

    bool IsPoosibleToEditCustomMaskOnLayer(TV7_Layer layer);
}
