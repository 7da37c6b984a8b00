using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     PCB component pin_Via type.
/// </summary>
[PublicAPI]
public enum TTestPoint_PadViaType : byte
{
    /// <summary>Through-hole pad.</summary>
    ePadType_ThruHole,

    /// <summary>Surface-mounted (SMD) pad.</summary>
    ePadType_SMD,

    /// <summary>Via on the board.</summary>
    ePadType_Via,
}
