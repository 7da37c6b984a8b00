using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Filling mode of a PCB region.
/// </summary>
[PublicAPI]
public enum TRegionDrawingMode : byte
{
    /// <summary>Solid filling.</summary>
    eRegionDrawingMode_Solid,

    /// <summary>Used to create cutouts.</summary>
    eRegionDrawingMode_Hollow,

    /// <summary>Region is selected.</summary>
    eRegionDrawingMode_Selected,

    /// <summary>
    /// Positional values: DashedHollow is 3 and Keepout is 4, after the three documented modes.
    /// </summary>
    eRegionDrawingMode_DashedHollow,
    eRegionDrawingMode_Keepout,
}
