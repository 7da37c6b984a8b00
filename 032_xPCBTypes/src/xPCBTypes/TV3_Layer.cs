using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     V3 Layers.
/// </summary>
[PublicAPI]
public enum TV3_Layer : byte
{
    /// <summary>No layer.</summary>
    eV3_NoLayer, // 0

    /// <summary>Top copper layer.</summary>
    eV3_TopLayer, // 1

    // inner copper layers
    eV3_MidLayer1,   // 2
    /// <summary>
    /// Inner layer N has value N + 1, so Top, MidLayer1 to MidLayer14 and Bottom form the
    /// contiguous copper range 1 to 16.
    /// </summary>
    eV3_MidLayer2,   // 3
    eV3_MidLayer3,   // 4
    eV3_MidLayer4,   // 5
    eV3_MidLayer5,   // 6
    eV3_MidLayer6,   // 7
    eV3_MidLayer7,   // 8
    eV3_MidLayer8,   // 9
    eV3_MidLayer9,   // 10
    eV3_MidLayer10,  // 11
    eV3_MidLayer11,  // 12
    eV3_MidLayer12,  // 13
    eV3_MidLayer13,  // 14
    eV3_MidLayer14,  // 15

    /// <summary>Bottom copper layer.</summary>
    eV3_BottomLayer, // 16

    /// <summary>Top silkscreen layer.</summary>
    eV3_TopOverlay, // 17

    /// <summary>Bottom silkscreen layer.</summary>
    eV3_BottomOverlay, // 18

    /// <summary>Top solder paste layer.</summary>
    eV3_TopPaste, // 19

    /// <summary>Bottom solder paste layer.</summary>
    eV3_BottomPaste, // 20

    /// <summary>Top solder mask layer.</summary>
    eV3_TopSolder, // 21

    /// <summary>Bottom solder mask layer.</summary>
    eV3_BottomSolder, // 22

    // board-wide internal power/ground planes
    eV3_InternalPlane1, // 23
    /// <summary>
    /// InternalPlane N has value 22 + N, so the four planes occupy 23 to 26.
    /// </summary>
    eV3_InternalPlane2, // 24
    eV3_InternalPlane3, // 25
    eV3_InternalPlane4, // 26

    eV3_DrillGuide,  // 27
    eV3_KeepOutLayer, // 28

    /// <summary>Mechanical layer 1.</summary>
    eV3_Mechanical1, // 29

    /// <summary>Mechanical layer 2.</summary>
    eV3_Mechanical2, // 30

    /// <summary>Mechanical layer 3.</summary>
    eV3_Mechanical3, // 31

    /// <summary>Mechanical layer 4.</summary>
    eV3_Mechanical4, // 32

    eV3_DrillDrawing, // 33
    eV3_MultiLayer,   // 34
    eV3_ConnectLayer, // 35

    eV3_BackGroundLayer, // 36
    eV3_DRCErrorLayer,   // 37
    eV3_HighlightLayer,  // 38

    eV3_GridColor1,  // 39
    eV3_GridColor10, // 40

    eV3_PadHoleLayer, // 41
    /// <summary>
    /// ViaHoleLayer is 42, the last value. Every number here is positional, so inserting a member
    /// shifts all later ones.
    /// </summary>
    eV3_ViaHoleLayer, // 42
}
