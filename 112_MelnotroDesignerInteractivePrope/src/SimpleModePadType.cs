using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// ThPad is 0, so HasFlag(ThPad) is always true. Test for it by checking that no bits are set.
/// </summary>
[Flags]
public enum SimpleModePadType
{
    ThPad = 0x00,

    SmdPad = 0x01,
    SmdTopLayer = 0x02,
    SmdBottomLayer = 0x04,

    // The names the pad stack editor gives the same values.
    None = ThPad,
    RegularPad = SmdPad,
    Top = SmdTopLayer,
    Bottom = SmdBottomLayer,
}
