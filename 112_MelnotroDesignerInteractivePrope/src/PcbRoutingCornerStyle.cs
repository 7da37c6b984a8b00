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

    Arc45 = CornerStyleRouting45 // The new workflow's name: 45 degrees with rounded corners
}
