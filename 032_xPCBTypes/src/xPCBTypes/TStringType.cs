using MelnotroSharp.BasicTypes;

namespace xPCBTypes;

/// <summary>
///     Specifies a string type.
/// </summary>
[PublicAPI]
public enum TStringType : byte
{
    /// <summary>The string is a simple text.</summary>
    eStringType_Free,

    /// <summary>The string is a component designator text.</summary>
    eStringType_Designator,

    /// <summary>The string is a component comment text.</summary>
    eStringType_Comment,
}
