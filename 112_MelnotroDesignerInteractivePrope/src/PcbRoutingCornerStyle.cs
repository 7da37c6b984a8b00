namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// Stored as a byte, so new members must stay within 0 to 255.
/// </summary>
public enum PcbRoutingCornerStyle : byte
{
    CornerStyle90, 
    CornerStyle45, 
    CornerStyleRouting90,
    CornerStyleRouting45,
    CornerStyleAny,

    Arc45 = CornerStyleRouting45, // The new workflow's name: 45 degrees with rounded corners
    // The classic routing panels' names: 45 degrees, 45 degrees with rounded corners, and any
    // angle (which the multi-route and quick diff-pair routers don't offer)
    rcs45Degree = CornerStyle45,
    Rounded45 = CornerStyleRouting45,
    Dynamic = CornerStyleAny,
    AllRoundedSizes = CornerStyleAny
}
