using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Route hugging.
/// </summary>
[PublicAPI]
public enum TRouteHugging : byte
{
    /// <summary>
    /// Values are explicit, so reordering these members keeps their numbers.
    /// </summary>
    eRouteNoHug = 0,
    eRouteHug = 1,
    eRouteSpread = 2,
}
