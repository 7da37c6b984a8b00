using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Describes PCB rule categories.
/// </summary>
[PublicAPI]
public enum TRuleCategory : byte
{
    /// <summary>Electrical.</summary>
    eRuleCategory_Electrical,

    /// <summary>Routing.</summary>
    eRuleCategory_Routing,

    /// <summary>SMT (Surface-Mount Technology).</summary>
    eRuleCategory_SMT,

    /// <summary>Paste and solder mask.</summary>
    eRuleCategory_PasteAndSolderMask,

    /// <summary>Power plane.</summary>
    eRuleCategory_PowerPlane,

    /// <summary>Test points.</summary>
    eRuleCategory_Testpoint,

    /// <summary>Other manufacturing.</summary>
    eRuleCategory_OtherManufacturing,

    /// <summary>High speed.</summary>
    eRuleCategory_HighSpeed,

    /// <summary>Component placement.</summary>
    eRuleCategory_ComponentPlacement,

    /// <summary>Signal integrity.</summary>
    eRuleCategory_SignalIntegrity,
}
