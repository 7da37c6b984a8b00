using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Specifies if/how the 3D model should be shown.
/// </summary>
[PublicAPI]
public enum TShowModel : byte
{
    /// <summary>
    /// sbFalse is 0, so it is default(TShowModel); sbSystemOverride is 2.
    /// </summary>
    sbFalse,
    sbTrue,
    sbSystemOverride,
}
