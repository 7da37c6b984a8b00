using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Specifies dynamic shown/hidden toggle state of the graphical primitive.
/// </summary>
[PublicAPI]
public enum TToogleShownState : byte
{
    /// <summary>Not participating in hide/show toggling.</summary>
    eShownState_None,

    /// <summary>
    ///     Participating in hide/show toggling:<br />
    ///     Currently set to Final state.<br />
    ///     <i>Applicable only to objects that are visible.</i><br />
    ///     <i>Full design data, high quality, visually appealing rendering, objects would be visible after compiling.</i>
    /// </summary>
    eShownState_Final,

    /// <summary>
    ///     Participating in hide/show toggling:<br />
    ///     Currently set to Draft state.<br />
    ///     <i>Applicable only to objects that are visible.</i>
    /// </summary>
    eShownState_Draft,

    /// <summary>
    ///     Participating in hide/show toggling:<br />
    ///     Currently set in a state contrary to state of the remaining objects.
    /// </summary>
    eShownState_Toggle,
}
